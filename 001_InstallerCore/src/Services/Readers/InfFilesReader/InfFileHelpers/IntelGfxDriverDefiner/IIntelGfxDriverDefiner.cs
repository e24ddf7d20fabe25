/*
 * Answers with a plain bool whether a parsed DisplayInfFile is an Intel Gfx driver.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.IntelGfxDriverDefiner
{
    public interface IIntelGfxDriverDefiner
    {
        bool IsIntelGfxDriver(DisplayInfFile displayInfFile);
    }
}
