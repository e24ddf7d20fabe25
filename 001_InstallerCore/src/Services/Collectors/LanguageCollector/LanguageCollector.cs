/*
 * Works out which UI cultures the installer can offer and which one to run in. It scans the
 * application's base directory for subfolders named after a culture that contain a satellite
 * resource assembly. SupportedCultures runs that scan on first use and caches a non-empty result.
 * InstallerCulture then uses the environment's UI culture if it is in that list, falls back to
 * en-US otherwise, and yields to any value a caller sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Installer.Core.Services.Collectors.LanguageCollector
{
    public class LanguageCollector : ILanguageCollector
    {
        /// <summary>
        /// An empty list means "not scanned yet", so a scan that finds nothing is repeated on every
        /// access.
        /// </summary>
        private ICollection<CultureInfo> _supportedCultures = new List<CultureInfo>();
        private CultureInfo _installerCulture;

        /// <summary>
        /// A new instance is built on each access, with user overrides off, so the fallback ignores
        /// the user's regional customizations.
        /// </summary>
        public CultureInfo DefaultCulture => new("en-US", false);

        public CultureInfo EnvironmentCulture => CultureInfo.CurrentUICulture;

        public ICollection<CultureInfo> SupportedCultures
        {
            get
            {
                if (!_supportedCultures.Any())
                {
                    _supportedCultures = CollectAvailableCultures();
                }

                return _supportedCultures;
            }
        }

        public CultureInfo InstallerCulture
        {
            get
            {
                if (_installerCulture == null)
                {
                    // For example, with UI culture de-DE and folders for de-DE and fr-FR this
                    // picks de-DE; with only fr-FR it picks en-US.
                    _installerCulture = SupportedCultures.Contains(EnvironmentCulture)
                        ? EnvironmentCulture
                        : DefaultCulture;
                }

                return _installerCulture;
            }

            set => _installerCulture = value;
        }

        public ICollection<CultureInfo> CollectAvailableCultures()
        {
            var availableCultures = new List<CultureInfo>();
            var assemblyName = typeof(LanguageCollector).Assembly.GetName().Name;
            // The pattern is not anchored, so it matches any file name containing the assembly
            // name, an optional .Core, then .resources.dll.
            var languageFilePattern = assemblyName + @"(.Core)?.resources.dll";
            var appDomainLocations = Directory.GetDirectories((AppDomain.CurrentDomain.BaseDirectory));

            foreach (var locationDir in appDomainLocations)
            {
                try
                {
                    var dir = new DirectoryInfo(locationDir);
                    // Throws CultureNotFoundException, which derives from ArgumentException, for
                    // folder names that are not cultures; the catch below uses that to skip
                    // ordinary subfolders.
                    var targetCulture = CultureInfo.GetCultureInfo(dir.Name);

                    var hasLanguageFile = dir.GetFiles().Any(fileInfo => Regex.IsMatch(fileInfo.Name, languageFilePattern));
                    if (!hasLanguageFile)
                    {
                        continue;
                    }

                    availableCultures.Add(targetCulture);
                }
                catch (ArgumentException)
                {
                }
            }


            return availableCultures;
        }
    }
}
