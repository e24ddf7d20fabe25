/*
 * Treats a display INF file as an Intel graphics driver only when IsGfxDriver and
 * IsIntelManufacturer are both true. GfxDriverInfoLoader and ManufacturerLoader set those flags. A
 * null file throws instead of returning false.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.IntelGfxDriverDefiner
{
    public class IntelGfxDriverDefiner : IIntelGfxDriverDefiner
    {
        public bool IsIntelGfxDriver(DisplayInfFile displayInfFile)
        {
            if (displayInfFile == null)
            {
                throw new ArgumentNullException(nameof(displayInfFile));
            }

            return displayInfFile.IsGfxDriver && displayInfFile.IsIntelManufacturer;
        }
    }
}
