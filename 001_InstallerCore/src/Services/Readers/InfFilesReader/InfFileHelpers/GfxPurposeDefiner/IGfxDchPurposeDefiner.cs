/*
 * Assigns a GfxDchInfFilePurpose value to a DisplayInfFile, taking the concrete display type
 * rather than IInfFile.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxPurposeDefiner
{
    public interface IGfxDchPurposeDefiner
    {
        GfxDchInfFilePurpose Define(DisplayInfFile infFile);
    }
}
