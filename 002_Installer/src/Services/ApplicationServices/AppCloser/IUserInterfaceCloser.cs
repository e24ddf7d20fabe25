/*
 * One parameterless call, CloseAllWindows, which returns no value to check.
 */
namespace Installer.Services.ApplicationServices.AppCloser
{
    public interface IUserInterfaceCloser
    {
        void CloseAllWindows();
    }
}
