/*
 * Four app start-up securer kinds, numbered from zero in order.
 */
namespace Installer.Core.Models.Enums
{
    public enum AppStartupSecurerType
    {
        Bitlocker,
        TrustedPlatformModule,
        AppInstance,
        AppLocation,
    }
}
