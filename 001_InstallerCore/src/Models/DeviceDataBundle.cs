using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Models
{
    public class DeviceDataBundle
    {
        public DeviceDataBundle(IInfFile infUsedByDevice, IDevice device, IInfFile matchingInstallerInf)
        {
            InfUsedByDevice = infUsedByDevice;
            Device = device;
            MatchingInstallerInf = matchingInstallerInf;
        }

        /// <summary>
        /// The driver bound to the device in the system; null when none was found.
        /// </summary>
        public IInfFile InfUsedByDevice { get; }

        public IDevice Device { get; }

        /// <summary>
        /// The newest installer INF that matches the device; null when none matches.
        /// </summary>
        public IInfFile MatchingInstallerInf { get; }
    }
}
