/*
 * Type-specific loader for media devices. DeviceLoader selects it through LoaderTarget, and it
 * runs each injected IMediaLoader on the device in enumeration order.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.MediaDeviceLoader.Loaders;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.MediaDeviceLoader
{
    public class MediaDeviceLoader : ILoader
    {
        private readonly IEnumerable<IMediaLoader> _mediaLoaders;

        public MediaDeviceLoader(
            IEnumerable<IMediaLoader> mediaLoaders)
        {
            _mediaLoaders = mediaLoaders;
        }

        public DeviceSetupClassType LoaderTarget => DeviceSetupClassType.Media;

        public void Load(IDevice device)
        {
            try
            {
                // The pattern match both checks the type and produces the typed MediaDevice that
                // IMediaLoader.Load requires.
                if (!(device is MediaDevice mediaDevice))
                {
                    throw new ArgumentException("The provided device is in wrong format.");
                }

                foreach (var loader in _mediaLoaders)
                {
                    loader.Load(mediaDevice);
                }
            }
            catch (Exception exception)
            {
                // The first loader that fails stops the loop, so later loaders do not run, and the
                // exception is logged and rethrown to DeviceLoader.
                Logger.Exception(exception, "Something went wrong while loading \"MediaDevice\".");
                throw;
            }
        }
    }
}
