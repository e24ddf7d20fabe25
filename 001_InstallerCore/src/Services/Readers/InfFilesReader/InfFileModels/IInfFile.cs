/*
 * Parsed view of one inf file: setup class, Intel manufacturer flag, path, version, and the
 * Version, Manufacturer, DestinationDirs and Models sections.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using System;
using System.Collections.Generic;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    public interface IInfFile
    {
        DeviceSetupClassType SetupClassType { get; }

        /// <summary>
        /// InfFileInfoSet is the only settable member; the section readers take this same type as
        /// their input.
        /// </summary>
        InfFileInfoSet InfFileInfoSet { get; set; }

        bool IsIntelManufacturer { get; }

        string InfFilePath { get; }

        Version Version { get; }

        VersionSection VersionSection { get; }

        ManufacturerSection ManufacturerSection { get; }

        DestinationDirsSection DestinationDirsSection { get; }

        /// <summary>
        /// A collection, because one Manufacturer section can expand into several models sections.
        /// </summary>
        ICollection<ModelsSection> ModelsSections { get; }
    }
}
