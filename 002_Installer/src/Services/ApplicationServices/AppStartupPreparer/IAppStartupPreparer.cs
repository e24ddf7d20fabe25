/*
 * ExecuteOperations returns a nullable bool, so callers must handle three outcomes.
 */
namespace Installer.Services.ApplicationServices.AppStartupPreparer
{
    public interface IAppStartupPreparer
    {
        bool? ExecuteOperations();
    }
}
