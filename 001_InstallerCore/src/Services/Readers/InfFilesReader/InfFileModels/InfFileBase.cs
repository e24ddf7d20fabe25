using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    /// <summary>
    /// The members shared by every INF class; the factory and the loaders fill them.
    /// </summary>
    public abstract class InfFileBase : IInfFile
    {
        public abstract DeviceSetupClassType SetupClassType { get; }

        public InfFileInfoSet InfFileInfoSet { get; set; }

        public bool IsIntelManufacturer { get; set; }

        public string InfFilePath { get; set; }

        /// <summary>
        /// The version given by DriverVer in the Version section; null when it is missing.
        /// </summary>
        public Version Version => VersionSection?.DriverVersion;

        public VersionSection VersionSection { get; set; }

        public ManufacturerSection ManufacturerSection { get; set; }

        public DestinationDirsSection DestinationDirsSection { get; set; }

        public ICollection<ModelsSection> ModelsSections { get; set; }
    }
}
