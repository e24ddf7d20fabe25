/*
 * Declares a parameterless bool check of whether Idca installation is possible, based on command
 * switches.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers
{
    public interface IIdcaInstallDependingOnCmdSwitchesDefiner
    {
        bool IsPossible();
    }
}
