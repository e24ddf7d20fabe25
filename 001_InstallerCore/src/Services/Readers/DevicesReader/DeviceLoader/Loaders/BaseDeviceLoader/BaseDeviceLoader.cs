using System;
using System.Collections.Generic;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader
{
    public class BaseDeviceLoader : IBaseDeviceLoader
    {
        private readonly IEnumerable<IBaseLoader> _baseLoaders;

        public BaseDeviceLoader(IEnumerable<IBaseLoader> baseLoaders)
        {
            _baseLoaders = baseLoaders ?? throw new ArgumentNullException(nameof(baseLoaders));
        }

        public void Load(BaseDevice baseDevice)
        {
            if (baseDevice == null)
            {
                throw new ArgumentNullException(nameof(baseDevice));
            }

            foreach (var loader in _baseLoaders)
            {
                loader.LoadProperty(baseDevice);
            }
        }
    }
}
