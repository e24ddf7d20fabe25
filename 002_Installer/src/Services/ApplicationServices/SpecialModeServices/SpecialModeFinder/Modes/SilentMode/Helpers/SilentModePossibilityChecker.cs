using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    /// <summary>
    /// The silent counterpart of the checks on the preparing-drivers page: the checkers run in
    /// turn and the first failure stops the rest.
    /// </summary>
    public class SilentModePossibilityChecker : ISilentModePossibilityChecker
    {
        private readonly IEnumerable<IPreInstallSilentModeChecker> _preInstallSilentModeCheckers;

        public SilentModePossibilityChecker(IEnumerable<IPreInstallSilentModeChecker> preInstallSilentModeCheckers)
        {
            _preInstallSilentModeCheckers = preInstallSilentModeCheckers ?? throw new ArgumentNullException(nameof(preInstallSilentModeCheckers));
        }

        public async Task<WinExitCodes?> CheckPossibilityOfInstallationAsync(ICollection<DeviceDataBundle> devices)
        {
            // The scan registers the checkers in source-file order, which the file system gives
            // (by name on Windows, unordered on Linux); ordering by name keeps device support
            // before platform preparation, as on the preparing-drivers page.
            foreach (var checker in _preInstallSilentModeCheckers.OrderBy(c => c.GetType().FullName, StringComparer.Ordinal))
            {
                await checker.StartCheckingInSilentAsync(devices).ConfigureAwait(false);

                if (checker.ExitCodeOnFailure is { } exitCode)
                {
                    return exitCode;
                }
            }

            return null;
        }
    }
}
