using System;
using System.Windows.Media;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public class FontFamilyReader : IFontFamilyReader
    {
        /// <summary>
        /// The code a language gives when it needs no font of its own.
        /// </summary>
        private const string DefaultFontFamilyCode = "Default";

        /// <summary>
        /// Null for the default code, so the caller falls back to the installer's standard font.
        /// </summary>
        public FontFamily GetCurrentCultureFontFamily(string cultureFontCode)
        {
            if (string.IsNullOrEmpty(cultureFontCode) || cultureFontCode.Equals(DefaultFontFamilyCode, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return new FontFamily(cultureFontCode);
        }
    }
}
