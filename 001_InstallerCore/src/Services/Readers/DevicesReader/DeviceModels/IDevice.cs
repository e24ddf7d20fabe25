/*
 * Read-mostly view of one device: setup class, class GUID, names, driver and location paths,
 * problem code and hardware ids.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceModels
{
    public interface IDevice
    {
        DeviceSetupClassType SetupClassType { get; }

        /// <summary>
        /// DeviceInfo is the only settable member; every other property is get-only on this
        /// interface.
        /// </summary>
        DeviceInfo DeviceInfo { get; set; }

        Guid ClassGuid { get; }

        string DisplayName { get; }

        string Manufacturer { get; }

        string Version { get; }

        string DeviceDriverInfPath { get; }

        string DriverKey { get; }

        string DeviceInstancePath { get; }

        string DriverStoreLocationPath { get; }

        /// <summary>
        /// Nullable, so a device may report no problem code at all.
        /// </summary>
        int? DeviceProblemCode { get; }

        IList<IIdentifier> HardwareIds { get; }
    }
}
