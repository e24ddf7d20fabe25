/*
 * Holds the properties shared by every device model. The setup-class-specific models derive from
 * it and add their own fields.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using System;
using System.Collections.Generic;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceModels
{
    public class BaseDevice
    {
        /// <summary>
        /// Protected, so only derived types such as GeneralDevice or MediaDevice can be
        /// constructed.
        /// </summary>
        protected BaseDevice()
        {
        }

        public DeviceInfo DeviceInfo { get; set; }

        public Guid ClassGuid { get; set; }

        public string DeviceInstancePath { get; set; }

        public string DeviceDriverInfPath { get; set; }

        public string DriverKey { get; set; }

        public string DisplayName { get; set; }

        public string Manufacturer { get; set; }

        public string Version { get; set; }

        public string DriverStoreLocationPath { get; set; }

        public int? DeviceProblemCode { get; set; }

        /// <summary>
        /// Starts as an empty list, so MediaHardwareIdsLoader can enumerate it even if nothing has
        /// filled it.
        /// </summary>
        public IList<IIdentifier> HardwareIds { get; set; } = new List<IIdentifier>();
    }
}
