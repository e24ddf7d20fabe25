using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.DisplayDeviceLoader.Loaders;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.DisplayDeviceLoader
{
    public class DisplayDeviceLoader : ILoader
    {
        private readonly IEnumerable<IDisplayLoader> _displayLoaders;

        public DisplayDeviceLoader(IEnumerable<IDisplayLoader> displayLoaders)
        {
            _displayLoaders = displayLoaders ?? throw new ArgumentNullException(nameof(displayLoaders));
        }

        public DeviceSetupClassType LoaderTarget => DeviceSetupClassType.Display;

        public void Load(IDevice device)
        {
            try
            {
                if (!(device is DisplayDevice displayDevice))
                {
                    throw new ArgumentException("The provided device is in wrong format.");
                }

                foreach (var loader in _displayLoaders)
                {
                    loader.Load(displayDevice);
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while loading \"DisplayDevice\".");
                throw;
            }
        }
    }
}
