using System;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DriverInUseChecker
{
    /// <inheritdoc />
    public class DriverInUseChecker : IDriverInUseChecker
    {
        private readonly IDevicesCollector _devicesCollector;

        /// <summary>
        /// Create instance of <see cref="DriverInUseChecker"/>.
        /// </summary>
        /// <param name="devicesCollector"></param>
        public DriverInUseChecker(IDevicesCollector devicesCollector)
        {
            _devicesCollector = devicesCollector ?? throw new ArgumentNullException(nameof(devicesCollector));
        }

        /// <inheritdoc />
        public async Task<bool> IsDriverInUseByAnyDeviceAsync(string infFilePath)
        {
            try
            {
                // The path is compared as exact text, ignoring case, so a relative path or a path
                // in a different form never matches.
                return (await _devicesCollector.IntelGfxAndOtherDevices).Any(d => d.DriverStoreLocationPath?.Equals(infFilePath, StringComparison.OrdinalIgnoreCase) ?? false);
            }
            catch (Exception exception)
            {
                // Any failure reports "in use", so a driver whose devices could not be checked is
                // never treated as removable.
                Logger.Exception(exception, $"Something went wrong while checking if INF file is in use by any device.");
            }

            return true;
        }
    }
}
