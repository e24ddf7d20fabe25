/*
 * Shared logic for the class-specific driver store selectors; a subclass only supplies its INF
 * list through GetIntelInfFilesAsync. The driver in use is found by comparing each INF's path with
 * the device's DriverStoreLocationPath. The unused drivers are the list's INFs that the
 * compatibility manager says support the device, minus the one in use and minus any that
 * IDriverInUseChecker reports as used by some device. Both public methods log errors instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.DriverInUseChecker;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors
{
    /// <summary>
    /// Selects among the driver store INF files of one class, T.
    /// </summary>
    public abstract class DriverStoreInfSelectorBase<T> : IDriverStoreInfSelector where T : IInfFile
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;
        private readonly IDriverInUseChecker _driverInUseChecker;

        protected DriverStoreInfSelectorBase(ICompatibilityValidationManager compatibilityValidationManager, IDriverInUseChecker driverInUseChecker)
        {
            _compatibilityValidationManager = compatibilityValidationManager ?? throw new ArgumentNullException(nameof(compatibilityValidationManager));
            _driverInUseChecker = driverInUseChecker ?? throw new ArgumentNullException(nameof(driverInUseChecker));
        }

        /// <summary>
        /// Both public methods call this. The items must be of type T, because the compatibility
        /// filter uses OfType&lt;T&gt; and drops anything else.
        /// </summary>
        protected abstract Task<ICollection<T>> GetIntelInfFilesAsync();

        /// <summary>
        /// The INF at the device's driver store location; null when it is not an Intel INF of
        /// this class.
        /// </summary>
        public async Task<IInfFile> CollectDriverInUseForDeviceAsync(IDevice device)
        {
            try
            {
                // Paths are compared without regard to case. An INF with a null path never
                // matches, and a null device path matches nothing. If two INFs share a path, the
                // first one wins.
                return (await GetIntelInfFilesAsync().ConfigureAwait(false))
                    .FirstOrDefault(inf => inf.InfFilePath?.Equals(device.DriverStoreLocationPath, StringComparison.OrdinalIgnoreCase) ?? false);
            }
            catch (Exception exception)
            {
                // The device may be null here, hence the null-conditional access.
                Logger.Exception(exception, $"Something went wrong while collecting the driver in use by device: {device?.DisplayName ?? "NULL"}.");
            }

            return null;
        }

        /// <summary>
        /// Leaves out the INF in use by this device and any INF another device uses.
        /// </summary>
        public async Task<ICollection<IInfFile>> CollectUnusedIntelDriversForDeviceAsync(IDevice device)
        {
            var unusedInfFiles = new List<IInfFile>();
            try
            {
                // A failure inside that method is logged there and yields null, and then no INF is
                // excluded as this device's own driver.
                var infFileInUse = await CollectDriverInUseForDeviceAsync(device).ConfigureAwait(false);
                // Fetches the INF list a second time. Cast widens it to IInfFile, and
                // SelectInfsThatSupportDevice narrows it back with OfType<T>.
                var supportingInfFiles = _compatibilityValidationManager.SelectInfsThatSupportDevice<T>(device,
                    (await GetIntelInfFilesAsync().ConfigureAwait(false)).Cast<IInfFile>());

                // This is a reference comparison, so the in-use INF is left out only when both
                // calls to GetIntelInfFilesAsync yield the same object for it.
                foreach (IInfFile infFile in supportingInfFiles.Where(inf => !ReferenceEquals(inf, infFileInUse)))
                {
                    // The checks run one at a time, each awaited before the next begins.
                    if (!await _driverInUseChecker.IsDriverInUseByAnyDeviceAsync(infFile.InfFilePath).ConfigureAwait(false))
                    {
                        unusedInfFiles.Add(infFile);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while collecting unused drivers for device: {device?.DisplayName ?? "NULL"}.");
            }

            // After an exception, the INFs added before it are still returned rather than an empty
            // list.
            return unusedInfFiles;
        }
    }
}
