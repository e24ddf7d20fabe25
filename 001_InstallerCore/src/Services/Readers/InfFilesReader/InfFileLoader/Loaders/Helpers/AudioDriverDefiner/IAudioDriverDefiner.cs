/*
 * Decides from an inf file path alone whether it is an audio driver.
 */
namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.AudioDriverDefiner
{
    public interface IAudioDriverDefiner
    {
        bool IsAudioDriver(string infFilePath);
    }
}
