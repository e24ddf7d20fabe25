/*
 * Each operation gives its execution order, a ShutdownAfterFailed flag and Execute's bool.
 */
namespace Installer.Services.ApplicationServices.AppStartupPreparer
{
    public interface IStartupOperation
    {
        bool ShutdownAfterFailed { get; }

        int OperationExecutionOrder { get; }

        bool Execute();
    }
}
