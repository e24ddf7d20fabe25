/*
 * Declares computing the installation size for a device and an INF file, returned as a long.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public interface IDriverInstallSizeCounter
    {
        long GetInstallationSize(IDevice device, IInfFile infFile);
    }
}
