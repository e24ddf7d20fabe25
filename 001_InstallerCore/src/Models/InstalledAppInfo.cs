namespace Installer.Core.Models
{
    public class InstalledAppInfo
    {
        public string Name { get; set; }

        /// <summary>
        /// Left null by InstalledAppsCollector when the registry entry has no string
        /// DisplayVersion.
        /// </summary>
        public string Version { get; set; }
    }
}
