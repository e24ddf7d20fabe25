/*
 * Loads display-class INF files by passing a DisplayInfFile to each injected display loader in
 * turn. LoaderTarget marks this loader as the one for the Display setup class.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.DisplayInfFileLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.DisplayInfFileLoader
{
    public class DisplayInfFileLoader : ILoader
    {
        private readonly IEnumerable<IDisplayLoader> _displayLoaders;

        public DisplayInfFileLoader(IEnumerable<IDisplayLoader> displayLoaders)
        {
            _displayLoaders = displayLoaders;
        }

        public DeviceSetupClassType LoaderTarget => DeviceSetupClassType.Display;

        public void Load(IInfFile infFile)
        {
            try
            {
                // A null file also fails this pattern match, so it produces the wrong-format
                // ArgumentException rather than a null-argument one.
                if (infFile is not DisplayInfFile displayInfFile)
                {
                    throw new ArgumentException("The provided INF file is in wrong format.");
                }

                foreach (var displayLoader in _displayLoaders)
                {
                    displayLoader.Load(displayInfFile);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while loading \"{nameof(DisplayInfFile)}\".");
                // The error is logged and then rethrown, so a failing display loader stops the
                // remaining loaders and the exception reaches the caller.
                throw;
            }
        }
    }
}
