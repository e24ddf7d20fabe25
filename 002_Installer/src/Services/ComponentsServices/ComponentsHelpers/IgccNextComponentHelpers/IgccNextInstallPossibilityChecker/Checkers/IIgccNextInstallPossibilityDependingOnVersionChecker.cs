/*
 * Declares a synchronous check of whether IgccNext installation is possible depending on version,
 * given an installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker.Checkers
{
    public interface IIgccNextInstallPossibilityDependingOnVersionChecker
    {
        bool IsIgccNextInstallationPossibleDependingOnVersion(string installerPath);
    }
}
