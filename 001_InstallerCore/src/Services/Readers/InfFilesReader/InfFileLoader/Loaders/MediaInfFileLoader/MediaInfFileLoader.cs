/*
 * Setup-class loader for Media INF objects. InfFileLoader picks it because LoaderTarget equals
 * MediaInfFile.SetupClassType, and it then passes the object to each media loader, such as
 * AudioDriverInfoLoader.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader
{
    /// <summary>
    /// Runs every registered media loader, in enumeration order, on a MediaInfFile.
    /// </summary>
    public class MediaInfFileLoader : ILoader
    {
        private readonly IEnumerable<IMediaLoader> _mediaLoaders;

        public MediaInfFileLoader(IEnumerable<IMediaLoader> mediaLoaders)
        {
            _mediaLoaders = mediaLoaders ?? throw new ArgumentNullException(nameof(mediaLoaders));
        }

        public DeviceSetupClassType LoaderTarget => DeviceSetupClassType.Media;

        public void Load(IInfFile infFile)
        {
            try
            {
                // Any other object, or null, is rejected with an ArgumentException, which is
                // logged below and rethrown like any loader failure.
                if (infFile is not MediaInfFile mediaInfFile)
                {
                    throw new ArgumentException("The provided INF file is in wrong format.");
                }

                // The first media loader that throws stops the rest and leaves the object partly
                // filled.
                foreach (var mediaLoader in _mediaLoaders)
                {
                    mediaLoader.Load(mediaInfFile);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while loading \"{nameof(MediaInfFile)}\".");
                throw;
            }
        }
    }
}
