/*
 * Four dialog kinds: three ForceInstallation cases and one cancel case.
 */
namespace Installer.Core.Models.Enums
{
    public enum UniversalDialogType
    {
        ForceInstallationWithoutDigitalSignature,
        ForceInstallationWithOlderDriver,
        ForceInstallationWithTheSameDriver,
        CancelInstallation
    }
}
