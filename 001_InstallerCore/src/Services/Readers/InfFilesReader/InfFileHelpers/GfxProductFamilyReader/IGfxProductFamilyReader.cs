/*
 * Derives a GfxProductFamily from a DeviceDataBundle; the nullable result lets it report no
 * family.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader
{
    public interface IGfxProductFamilyReader
    {
        GfxProductFamily? GetProductFamily(DeviceDataBundle deviceDataBundle);
    }
}
