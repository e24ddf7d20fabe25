using System.IO;
using System.Linq;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public class DriverInstallSizeCounter : IDriverInstallSizeCounter
    {
        /// <summary>
        /// The driver package is the folder of its INF file, with everything beneath it; the whole
        /// folder is copied whichever device it is installed for.
        /// </summary>
        public long GetInstallationSize(IDevice device, IInfFile infFile)
        {
            return new DirectoryInfo(Path.GetDirectoryName(infFile.InfFilePath))
                .EnumerateFiles("*", SearchOption.AllDirectories)
                .Sum(file => file.Length);
        }
    }
}
