/*
 * Decides from an inf file path alone whether it is a Gfx driver.
 */
namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.GfxDriverDefiner
{
    public interface IGfxDriverDefiner
    {
        bool IsGfxDriver(string infFilePath);
    }
}
