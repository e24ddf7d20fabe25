/*
 * One parameterless call, RebootSystem, which returns no value to check.
 */
namespace Installer.Services.ApplicationServices.AppCloser
{
    public interface IPlatformRebooter
    {
        void RebootSystem();
    }
}
