/*
 * Reports whether an INF path ends with any of the configured audio driver file names, ignoring
 * case. The null check sits inside the lambda, so a null path throws only when the name list has
 * entries.
 */
using System;
using System.Linq;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.AudioDriverDefiner
{
    public class AudioDriverDefiner : IAudioDriverDefiner
    {
        public bool IsAudioDriver(string infFilePath)
        {
            return Constants.AudioDriverInfFileNames.Any(n => (infFilePath ?? throw new ArgumentException("The provided path of the INF file is NULL.")).EndsWith(n, StringComparison.OrdinalIgnoreCase));
        }
    }
}
