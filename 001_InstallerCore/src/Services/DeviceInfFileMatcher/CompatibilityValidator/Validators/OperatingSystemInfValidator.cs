using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    /// <summary>
    /// A section fits when its architecture is the system's (or none is given) and its OS version
    /// and build are not above the system's.
    /// </summary>
    public class OperatingSystemInfValidator : IOperatingSystemInfValidator
    {
        public ICollection<ModelsSection> GetModelsSectionsSupportingOs(IInfFile infFile)
        {
            var sections = infFile.ModelsSections?.Where(IsSupportingOs).ToList();
            return sections?.Count > 0 ? sections : null;
        }

        private static bool IsSupportingOs(ModelsSection section)
        {
            var os = Environment.OSVersion.Version;
            return (section.Architecture == null || section.Architecture.Equals(SystemArchitecture, StringComparison.OrdinalIgnoreCase))
                   && new Version(section.OsMajorVersion ?? 0, section.OsMinorVersion ?? 0, section.BuildNumber ?? 0)
                   <= new Version(os.Major, os.Minor, Math.Max(os.Build, 0));
        }

        /// <summary>
        /// The architecture as INF decorations name it.
        /// </summary>
        private static string SystemArchitecture => RuntimeInformation.OSArchitecture switch
        {
            Architecture.X86 => "x86",
            Architecture.X64 => "amd64",
            Architecture.Arm => "arm",
            Architecture.Arm64 => "arm64",
            _ => null
        };
    }
}
