/*
 * Marks a Media INF object as an Intel audio driver when it has the Intel manufacturer and the
 * audio driver definer accepts its path.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.AudioDriverDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader.Loaders
{
    public class AudioDriverInfoLoader : IMediaLoader
    {
        private readonly IAudioDriverDefiner _audioDriverDefiner;

        public AudioDriverInfoLoader(IAudioDriverDefiner audioDriverDefiner)
        {
            _audioDriverDefiner = audioDriverDefiner ?? throw new ArgumentNullException(nameof(audioDriverDefiner));
        }

        /// <summary>
        /// Needs IsIntelManufacturer, which the base loaders set before any class loader runs.
        /// </summary>
        public void Load(MediaInfFile mediaInfFile)
        {
            if (mediaInfFile == null)
            {
                throw new ArgumentNullException(nameof(mediaInfFile));
            }

            // The && short-circuits, so a non-Intel file gets false without the definer reading
            // its path. The definer takes InfFilePath, not the info set.
            mediaInfFile.IsIntelAudioDriver = mediaInfFile.IsIntelManufacturer && _audioDriverDefiner.IsAudioDriver(mediaInfFile.InfFilePath);
        }
    }
}
