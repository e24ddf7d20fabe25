using System.Collections.Generic;
using System.Globalization;

namespace Installer.Core.Services.Collectors.LanguageCollector
{
    /// <summary>
    ///     Used to collect language culture info that relates to language within application
    /// </summary>
    public interface ILanguageCollector
    {
        /// <summary>
        ///     Default language used by the application whenever there is no other language property applied
        /// </summary>
        public CultureInfo DefaultCulture { get; }

        /// <summary>
        ///     Language used by the operating system (or application) by default when it finds out about no language being set
        /// </summary>
        public CultureInfo EnvironmentCulture { get; }

        /// <summary>
        ///     Collection of supported languages by the application
        /// </summary>
        public ICollection<CultureInfo> SupportedCultures { get; }

        /// <summary>
        ///     Propert of language that describes culture - this property address the language that should be used by application
        /// </summary>
        public CultureInfo InstallerCulture { get; set; }

        /// <summary>
        ///     Collects available language cultures that are supported by installer (from provided resource files)
        /// </summary>
        /// <returns>Collection of culture information that aim language</returns>
        ICollection<CultureInfo> CollectAvailableCultures();
    }
}
