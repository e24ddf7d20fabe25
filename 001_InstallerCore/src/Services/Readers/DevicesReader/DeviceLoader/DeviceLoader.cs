/*
 * Fills a newly created device in two stages: first the shared base loader for any BaseDevice,
 * then the one type-specific ILoader whose LoaderTarget equals the device's SetupClassType.
 * Failures are logged and rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader
{
    public class DeviceLoader : IDeviceLoader
    {
        private readonly IEnumerable<ILoader> _loaders;
        private readonly IBaseDeviceLoader _baseDeviceLoader;

        public DeviceLoader(
            IEnumerable<ILoader> loaders,
            IBaseDeviceLoader baseDeviceLoader)
        {
            _loaders = loaders;
            _baseDeviceLoader = baseDeviceLoader;
        }

        public void Load(IDevice device)
        {
            try
            {
                // Base properties are loaded first, so a type-specific loader runs after them and
                // can read what the base loader set.
                if (device is BaseDevice baseDevice)
                {
                    _baseDeviceLoader.Load(baseDevice);
                }

                // If no loader matches, nothing more is loaded. Two loaders with the same target
                // make SingleOrDefault throw InvalidOperationException, which is logged and
                // rethrown.
                _loaders.SingleOrDefault(l => l.LoaderTarget == device.SetupClassType)?.Load(device);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while loading device.");
                throw;
            }
        }
    }
}
