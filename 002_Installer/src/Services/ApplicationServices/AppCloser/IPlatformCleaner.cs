/*
 * One parameterless call, CleanUpTemps, which returns no value to check.
 */
namespace Installer.Services.ApplicationServices.AppCloser
{
    public interface IPlatformCleaner
    {
        void CleanUpTemps();
    }
}
