using System;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceDriverStoreLocator;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders
{
    /// <summary>
    /// The driver store path of the INF bound to the device, as the driver store INF files give
    /// their paths.
    /// </summary>
    public class DriverStoreLocationPathLoader : IBaseLoader
    {
        private readonly IDevicePropertyGetter _devicePropertyGetter;
        private readonly IDeviceDriverStoreLocator _deviceDriverStoreLocator;

        public DriverStoreLocationPathLoader(IDevicePropertyGetter devicePropertyGetter, IDeviceDriverStoreLocator deviceDriverStoreLocator)
        {
            _devicePropertyGetter = devicePropertyGetter ?? throw new ArgumentNullException(nameof(devicePropertyGetter));
            _deviceDriverStoreLocator = deviceDriverStoreLocator ?? throw new ArgumentNullException(nameof(deviceDriverStoreLocator));
        }

        public void LoadProperty(BaseDevice baseDevice)
        {
            var deviceInfName = _devicePropertyGetter.TryGetProperty<string>(DevicePropertiesRepository.DeviceDriverInfPath, baseDevice.DeviceInfo);
            baseDevice.DriverStoreLocationPath = _deviceDriverStoreLocator.Locate(deviceInfName);
        }
    }
}
