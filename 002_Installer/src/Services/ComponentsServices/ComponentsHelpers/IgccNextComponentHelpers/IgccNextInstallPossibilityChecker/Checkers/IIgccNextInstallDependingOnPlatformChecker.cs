/*
 * Declares an asynchronous, parameterless check of whether IgccNext installation is possible,
 * depending on the platform.
 */
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker.Checkers
{
    public interface IIgccNextInstallDependingOnPlatformChecker
    {
        Task<bool> IsInstallationPossibleDependingOnPlatformAsync();
    }
}
