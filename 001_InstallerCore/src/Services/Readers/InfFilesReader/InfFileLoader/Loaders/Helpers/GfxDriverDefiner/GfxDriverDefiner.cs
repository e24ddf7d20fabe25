/*
 * Reports whether an INF path ends with any configured graphics driver file name, ignoring case. A
 * null path throws ArgumentException only when the name list has entries.
 */
using System;
using System.Linq;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.GfxDriverDefiner
{
    public class GfxDriverDefiner : IGfxDriverDefiner
    {
        public bool IsGfxDriver(string infFilePath)
        {
            return Constants.GraphicsDriverInfFileNames.Any(n => (infFilePath ?? throw new ArgumentException("The provided path of the INF file is NULL.")).EndsWith(n, StringComparison.OrdinalIgnoreCase));
        }
    }
}
