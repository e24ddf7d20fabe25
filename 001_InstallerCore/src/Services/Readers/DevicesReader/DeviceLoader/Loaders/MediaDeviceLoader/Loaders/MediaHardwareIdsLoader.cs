/*
 * Re-parses a media device's existing hardware IDs: each identifier is turned back into its string
 * form and converted again with IdentifierType.Unknown, and the result replaces HardwareIds.
 */
using System;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.MediaDeviceLoader.Loaders
{
    public class MediaHardwareIdsLoader : IMediaLoader
    {
        private readonly IStringToIdentifierConverter _stringToIdentifierConverter;

        public MediaHardwareIdsLoader(
            IStringToIdentifierConverter stringToIdentifierConverter)
        {
            _stringToIdentifierConverter = stringToIdentifierConverter;
        }

        public void Load(MediaDevice mediaDevice)
        {
            if (mediaDevice == null)
            {
                throw new ArgumentNullException(nameof(mediaDevice));
            }
            // Reads no device property, only the list already on the device. The default empty
            // list converts from no strings, and a null list makes Select throw
            // ArgumentNullException.
            mediaDevice.HardwareIds =
                _stringToIdentifierConverter.Convert(mediaDevice.HardwareIds.Select(i => i.ToString()), IdentifierType.Unknown);
        }
    }
}
