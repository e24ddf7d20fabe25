using System;
using System.Linq;

namespace Installer.Core.Models.InfFileApiModels.Sections.Version
{
    /// <summary>
    /// The Version section. Values that are missing or cannot be parsed stay null (ClassGuid
    /// empty).
    /// </summary>
    public class VersionSection : SectionBase
    {
        public VersionSection(SectionBase section) : base(section)
        {
            Provider = GetValue("Provider", 0);
            ClassGuid = Guid.TryParse(GetValue("ClassGuid", 0), out var classGuid) ? classGuid : Guid.Empty;
            // DriverVer = mm/dd/yyyy,w.x.y.z
            DriverVersion = System.Version.TryParse(GetValue("DriverVer", 1), out var driverVersion) ? driverVersion : null;
        }

        public string Provider { get; }

        public Guid ClassGuid { get; }

        public System.Version DriverVersion { get; }

        private string GetValue(string key, int index)
        {
            return Directives.FirstOrDefault(d => key.Equals(d.Key, StringComparison.OrdinalIgnoreCase))?.Values.ElementAtOrDefault(index);
        }
    }
}
