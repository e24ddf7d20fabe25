/*
 * Declares a parameterless bool check of whether Idca installation is possible, based on consent
 * approval.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers
{
    public interface IIdcaInstallDependingOnConsentApprovalDefiner
    {
        bool IsPossible();
    }
}
