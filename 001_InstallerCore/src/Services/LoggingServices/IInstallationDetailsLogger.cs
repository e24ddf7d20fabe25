/*
 * Logging contracts: a logger that takes a message with format parameters and accepts observers,
 * and a converter that turns the same inputs into a LoggerMessage.
 */
namespace Installer.Core.Services.LoggingServices
{
    public interface IInstallationDetailsLogger
    {
        public void Log(string message, params object[] messageParameters);

        public void RegisterObserver(ILoggerObserver observer);
    }
    
    /// <summary>
    /// Converts message to the logger message
    /// </summary>
    public interface IInstallationDetailsMessageConverter
    {
        public LoggerMessage ConvertToLoggerMessage(string message, params object[] messageParameters);
    }
}
