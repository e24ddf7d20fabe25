using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders
{
    public class HardwareIdsLoader : IBaseLoader
    {
        private readonly IDevicePropertyGetter _devicePropertyGetter;
        private readonly IStringToIdentifierConverter _stringToIdentifierConverter;

        public HardwareIdsLoader(IDevicePropertyGetter devicePropertyGetter, IStringToIdentifierConverter stringToIdentifierConverter)
        {
            _devicePropertyGetter = devicePropertyGetter ?? throw new ArgumentNullException(nameof(devicePropertyGetter));
            _stringToIdentifierConverter = stringToIdentifierConverter ?? throw new ArgumentNullException(nameof(stringToIdentifierConverter));
        }

        public void LoadProperty(BaseDevice baseDevice)
        {
            var hardwareIds = _devicePropertyGetter.TryGetProperty<IEnumerable<string>>(DevicePropertiesRepository.DeviceHardwareIds, baseDevice.DeviceInfo);
            baseDevice.HardwareIds = _stringToIdentifierConverter.Convert(hardwareIds, IdentifierType.Unknown);
        }
    }
}
