/*
 * Declares a parameterless check of Idca visibility driven by command switches.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker.Checkers
{
    public interface IDependingOnCmdSwitchesChecker
    {
        bool IsComponentVisible();
    }
}
