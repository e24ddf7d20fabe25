using Installer.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.DeviceInfFileMatcher
{
    /// <summary>
    /// Unmatched devices can still appear in the result with a null InfFile, so consumers must
    /// check the InfFile before installing.
    /// </summary>
    public interface IDeviceInfFileMatcher
    {
        /// <summary>
        ///     Matches manually driver to each PNP device - this may return pairs of Device / InfFile where the InfFile may be
        ///     null
        ///     This main class consists of 2 phases - driver collection based on inf provider and pnp device matching
        ///     based on compatibility
        /// </summary>
        /// <param name="devices">Devices to be matched</param>
        public Task<ICollection<DeviceDataBundle>> MatchDriversForDevicesAsync(IEnumerable<IDevice> devices);
    }
}
