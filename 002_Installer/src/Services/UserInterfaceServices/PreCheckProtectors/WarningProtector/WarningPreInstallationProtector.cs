/*
 * Filters the injected warning protectors down to those whose async check reports broken
 * protection for the given devices, and logs a warning with the runtime type name of each one that
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector
{
    /// <summary>
    /// Runs every warning protector in turn and keeps those whose protection is broken, in the
    /// same order.
    /// </summary>
    public class WarningPreInstallationProtector : IWarningPreInstallationProtector
    {
        private readonly IEnumerable<IWarningPreInstallProtector> _protectors;

        public WarningPreInstallationProtector(IEnumerable<IWarningPreInstallProtector> protectors)
        {
            _protectors = protectors ?? throw new ArgumentNullException(nameof(protectors));
        }

        /// <summary>
        /// The checks run one after another, and each is awaited before the next starts. The device
        /// collection is passed to every protector as it is, and with no protectors the result is
        /// an empty list.
        /// </summary>
        public async Task<ICollection<IWarningPreInstallProtector>> GetBrokenProtectorsAsync(ICollection<DeviceDataBundle> devicesToInstall)
        {
            var brokenProtectors = new List<IWarningPreInstallProtector>();
            foreach (var protector in _protectors)
            {
                // ConfigureAwait(false) lets the loop resume without returning to the calling
                // context, such as the UI thread.
                if (await protector.IsProtectionBrokenAsync(devicesToInstall).ConfigureAwait(false))
                {
                    Logger.Warning($"The pre-installation protection \"{protector.GetType().Name}\" is broken.");
                    brokenProtectors.Add(protector);
                }
            }

            return brokenProtectors;
        }
    }
}
