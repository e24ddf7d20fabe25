/*
 * Reads a media device's compatible IDs from the device property store and stores them on the
 * device as identifiers. The property is requested with the device's DeviceInfo, so this step
 * depends on DeviceFactory having set DeviceInfo before the loaders run. The strings are converted
 * with IdentifierType.Unknown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.MediaDeviceLoader.Loaders
{
    public class MediaCompatibleIdsLoader : IMediaLoader
    {
        private readonly IDevicePropertyGetter _devicePropertyGetter;
        private readonly IStringToIdentifierConverter _stringToIdentifierConverter;

        public MediaCompatibleIdsLoader(
            IDevicePropertyGetter devicePropertyGetter,
            IStringToIdentifierConverter stringToIdentifierConverter)
        {
            _devicePropertyGetter = devicePropertyGetter;
            _stringToIdentifierConverter = stringToIdentifierConverter;
        }

        public void Load(MediaDevice mediaDevice)
        {
            // A null device throws ArgumentNullException, which MediaDeviceLoader logs and
            // rethrows.
            if (mediaDevice == null)
            {
                throw new ArgumentNullException(nameof(mediaDevice));
            }

            var compatibleIdsStrings = _devicePropertyGetter.TryGetProperty<IEnumerable<string>>(DevicePropertiesRepository.DeviceCompatibleIds, mediaDevice.DeviceInfo);
            // The converted result replaces the previous CompatibleIds list, which is empty by
            // default, rather than being merged into it.
            mediaDevice.CompatibleIds = _stringToIdentifierConverter.Convert(compatibleIdsStrings, IdentifierType.Unknown);
        }
    }
}
