using System;
using System.Collections.Generic;

namespace Installer.Core.Services.LoggingServices
{
    /// <summary>
    /// Feeds the installation details shown to the user; the log file is written by Logger.
    /// </summary>
    public class InstallationDetailsLogger : IInstallationDetailsLogger, ILoggerSubject
    {
        private readonly IInstallationDetailsMessageConverter _messageConverter;
        private readonly IList<ILoggerObserver> _observers = new List<ILoggerObserver>();

        public InstallationDetailsLogger(IInstallationDetailsMessageConverter messageConverter)
        {
            _messageConverter = messageConverter ?? throw new ArgumentNullException(nameof(messageConverter));
        }

        public void Log(string message, params object[] messageParameters)
        {
            NotifyObservers(_messageConverter.ConvertToLoggerMessage(message, messageParameters));
        }

        public void RegisterObserver(ILoggerObserver observer)
        {
            _observers.Add(observer);
        }

        public void UnregisterObserver(ILoggerObserver observer)
        {
            _observers.Remove(observer);
        }

        public void NotifyObservers(LoggerMessage message)
        {
            foreach (var observer in _observers)
            {
                observer.ReactOnNewLogMessage(message);
            }
        }
    }
}
