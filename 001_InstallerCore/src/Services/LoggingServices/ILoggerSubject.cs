namespace Installer.Core.Services.LoggingServices
{
    /// <summary>
    ///     Logger that publish new Log messages
    /// </summary>
    public interface ILoggerSubject
    {
        /// <summary>
        /// The same observer pattern as the installation status informer, applied to log messages.
        /// </summary>
        public void RegisterObserver(ILoggerObserver observer);

        public void UnregisterObserver(ILoggerObserver observer);

        public void NotifyObservers(LoggerMessage message);
    }
}
