using System.Collections.Generic;
using System.Linq;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models
{
    /// <summary>
    /// A models section with its TargetOSVersion decoration,
    /// NT[Architecture][.[OSMajorVersion][.[OSMinorVersion][.[ProductType][.[SuiteMask][.[BuildNumber]]]]]].
    /// A part that is absent stays null, so an undecorated or plain "NT" section fits every
    /// architecture and version.
    /// </summary>
    public class ModelsSection : SectionBase
    {
        public ModelsSection(SectionBase section, string targetOsVersion) : base(section)
        {
            ModelsEntries = Directives.Select(d => new ModelsEntry(d)).ToList();

            var parts = targetOsVersion?.Split('.') ?? new[] { string.Empty };
            Architecture = parts[0] is { Length: > 2 } platform ? platform.Substring(2) : null;
            OsMajorVersion = GetNumber(parts, 1);
            OsMinorVersion = GetNumber(parts, 2);
            BuildNumber = GetNumber(parts, 5);
        }

        public ICollection<ModelsEntry> ModelsEntries { get; }

        /// <summary>
        /// x86, amd64, arm, arm64 or ia64, as written in the INF file.
        /// </summary>
        public string Architecture { get; }

        public int? OsMajorVersion { get; }

        public int? OsMinorVersion { get; }

        public int? BuildNumber { get; }

        private static int? GetNumber(string[] parts, int index)
        {
            return int.TryParse(parts.ElementAtOrDefault(index), out var number) ? number : null;
        }
    }
}
