/*
 * Maps a GfxProductFamily value to its GfxCoreFamily; the result is non-nullable.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader
{
    public interface IGfxCoreFamilyReader
    {
        GfxCoreFamily GetCoreFamily(GfxProductFamily productFamily);
    }
}
