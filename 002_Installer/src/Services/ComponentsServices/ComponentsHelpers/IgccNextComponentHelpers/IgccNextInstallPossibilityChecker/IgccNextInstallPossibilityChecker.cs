/*
 * Combines the platform and version checks for IGCC Next. Installation is possible only when at
 * least one supported display device qualifies and the MSI is newer than the installed product, or
 * that product is absent. An exception from either check is logged and treated as not possible.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker.Checkers;
using System;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker
{
    public class IgccNextInstallPossibilityChecker : IIgccNextInstallPossibilityChecker
    {
        private readonly IIgccNextInstallDependingOnPlatformChecker _igccNextInstallDependingOnPlatformChecker;
        private readonly IIgccNextInstallPossibilityDependingOnVersionChecker _igccNextInstallPossibilityDependingOnVersionChecker;

        public IgccNextInstallPossibilityChecker(IIgccNextInstallDependingOnPlatformChecker igccNextInstallDependingOnPlatformChecker,
            IIgccNextInstallPossibilityDependingOnVersionChecker igccNextInstallPossibilityDependingOnVersionChecker)
        {
            _igccNextInstallDependingOnPlatformChecker = igccNextInstallDependingOnPlatformChecker;
            _igccNextInstallPossibilityDependingOnVersionChecker = igccNextInstallPossibilityDependingOnVersionChecker;
        }

        public async Task<bool> IsIgccNextInstallationPossibleAsync(string installerPath)
        {
            try
            {
                // The platform check runs first and the && short-circuits, so the version check
                // only touches the file when the hardware qualifies. ConfigureAwait(false) lets
                // the rest of the method, including the version check, continue off the caller's
                // context.
                if(await _igccNextInstallDependingOnPlatformChecker.IsInstallationPossibleDependingOnPlatformAsync().ConfigureAwait(false)
                   && _igccNextInstallPossibilityDependingOnVersionChecker.IsIgccNextInstallationPossibleDependingOnVersion(installerPath))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking possibility of the IGCC Next installation.");
            }

            return false;
        }
    }
}
