using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors
{
    /// <summary>
    /// One implementation per kind of device, chosen through
    /// IDriverStoreInfFileSelector.GetMatchingDriverStoreSelectorForDevice.
    /// </summary>
    public interface IDriverStoreInfSelector
    {
        /// <summary>
        ///     Collects display device driver used by OS - inf file that is used to install a device - all integrated devices
        ///     (like media, audio) are managed by display driver
        /// </summary>
        /// <param name="device">Device that has been matched device object</param>
        /// <returns></returns>
        public Task<IInfFile> CollectDriverInUseForDeviceAsync(IDevice device);


        /// <summary>
        /// Returns Intel driver store infs that support the device but are not the one in use.
        /// </summary>
        public Task<ICollection<IInfFile>> CollectUnusedIntelDriversForDeviceAsync(IDevice device);
    }
}
