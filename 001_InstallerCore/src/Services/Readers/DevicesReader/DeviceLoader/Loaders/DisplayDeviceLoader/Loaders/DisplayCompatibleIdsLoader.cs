using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.DisplayDeviceLoader.Loaders
{
    public class DisplayCompatibleIdsLoader : IDisplayLoader
    {
        private readonly IDevicePropertyGetter _devicePropertyGetter;
        private readonly IStringToIdentifierConverter _stringToIdentifierConverter;

        public DisplayCompatibleIdsLoader(IDevicePropertyGetter devicePropertyGetter, IStringToIdentifierConverter stringToIdentifierConverter)
        {
            _devicePropertyGetter = devicePropertyGetter ?? throw new ArgumentNullException(nameof(devicePropertyGetter));
            _stringToIdentifierConverter = stringToIdentifierConverter ?? throw new ArgumentNullException(nameof(stringToIdentifierConverter));
        }

        public void Load(DisplayDevice displayDevice)
        {
            var compatibleIds = _devicePropertyGetter.TryGetProperty<IEnumerable<string>>(DevicePropertiesRepository.DeviceCompatibleIds, displayDevice.DeviceInfo);
            displayDevice.CompatibleIds = _stringToIdentifierConverter.Convert(compatibleIds, IdentifierType.Unknown);
        }
    }
}
