/*
 * Checks that the installation details logger formats a composite message with its arguments and
 * hands exactly one resulting LoggerMessage to every registered observer, each recorded by a
 * MessageRecorder.
 */
using System.Collections.Generic;
using Installer.Core.Services.LoggingServices;
using Xunit;

namespace Installer.Tests.Core
{
    public class InstallationDetailsLoggerTests
    {
        [Fact]
        public void Log_HandsTheFormattedMessageToEveryObserver()
        {
            var logger = new InstallationDetailsLogger(new InstallationDetailsMessageConverter());
            var observers = new[] { new MessageRecorder(), new MessageRecorder() };
            foreach (var observer in observers)
            {
                logger.RegisterObserver(observer);
            }

            // The placeholders {0}, {1} and {2} take gfx.inf, 1 and 2 in that order, giving the
            // expected text.
            logger.Log("Installing {0} ({1} of {2})", "gfx.inf", 1, 2);

            Assert.All(observers, observer => Assert.Equal("Installing gfx.inf (1 of 2)", Assert.Single(observer.Messages).Message));
        }

        private sealed class MessageRecorder : ILoggerObserver
        {
            public List<LoggerMessage> Messages { get; } = new List<LoggerMessage>();

            public void ReactOnNewLogMessage(LoggerMessage message) => Messages.Add(message);
        }
    }
}
