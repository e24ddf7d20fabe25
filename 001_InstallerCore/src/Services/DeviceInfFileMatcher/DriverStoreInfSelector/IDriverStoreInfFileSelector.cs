using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector
{
    /// <summary>
    /// GetMatchingDriverStoreSelectorForDevice picks the IDriverStoreInfSelector for a device. The
    /// other two methods mirror that selector's methods.
    /// </summary>
    public interface IDriverStoreInfFileSelector
    {
        /// <summary>
        ///     Collects display device driver used by OS - inf file that is used to install a device - all integrated devices
        ///     (like media, audio) are managed by display driver
        /// </summary>
        /// <returns></returns>
        public Task<IInfFile> CollectDriverInUseForDeviceAsync(IDevice device);

        /// <summary>
        /// Counterpart of the in-use lookup: Intel driver store infs for this device other than the
        /// one in use.
        /// </summary>
        public Task<ICollection<IInfFile>> CollectUnusedIntelDriversForDeviceAsync(IDevice device);

        /// <summary>
        ///     Returns instance of driver store inf selector that is suited for provided device
        /// </summary>
        /// <param name="device">Device that has been matched device object</param>
        public IDriverStoreInfSelector GetMatchingDriverStoreSelectorForDevice(IDevice device);
    }
}
