using System;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders
{
    public class DeviceNameLoader : IBaseLoader
    {
        private readonly IDevicePropertyGetter _devicePropertyGetter;

        public DeviceNameLoader(IDevicePropertyGetter devicePropertyGetter)
        {
            _devicePropertyGetter = devicePropertyGetter ?? throw new ArgumentNullException(nameof(devicePropertyGetter));
        }

        public void LoadProperty(BaseDevice baseDevice)
        {
            baseDevice.DisplayName = _devicePropertyGetter.TryGetProperty<string>(DevicePropertiesRepository.DeviceName, baseDevice.DeviceInfo);
        }
    }
}
