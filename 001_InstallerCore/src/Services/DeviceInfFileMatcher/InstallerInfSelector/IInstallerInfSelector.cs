using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector
{
    /// <summary>
    /// Selects from the installer's own inf files, not from the driver store. Several infs may
    /// match one device.
    /// </summary>
    public interface IInstallerInfSelector
    {
        /// <summary>
        ///     Collects proper inf file that supports device - considers architecture and device specific features to match
        /// </summary>
        public Task<ICollection<IInfFile>> GetMatchingInfFilesForDeviceAsync(IDevice device);
    }
}
