namespace Installer.Core.Services.LoggingServices
{
    /// <summary>
    ///     Observer that observes Installation messages
    /// </summary>
    public interface ILoggerObserver
    {
        /// <summary>
        /// Receives converted LoggerMessage objects, not raw messages with parameters.
        /// </summary>
        public void ReactOnNewLogMessage(LoggerMessage message);
    }
}
