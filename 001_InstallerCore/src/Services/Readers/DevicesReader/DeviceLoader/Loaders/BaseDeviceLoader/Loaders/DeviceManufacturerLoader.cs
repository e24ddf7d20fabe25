using System;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders
{
    public class DeviceManufacturerLoader : IBaseLoader
    {
        private readonly IDevicePropertyGetter _devicePropertyGetter;

        public DeviceManufacturerLoader(IDevicePropertyGetter devicePropertyGetter)
        {
            _devicePropertyGetter = devicePropertyGetter ?? throw new ArgumentNullException(nameof(devicePropertyGetter));
        }

        public void LoadProperty(BaseDevice baseDevice)
        {
            baseDevice.Manufacturer = _devicePropertyGetter.TryGetProperty<string>(DevicePropertiesRepository.DeviceManufacturer, baseDevice.DeviceInfo);
        }
    }
}
