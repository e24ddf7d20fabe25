using System.Globalization;

namespace Installer.Core.Services.LoggingServices
{
    public class InstallationDetailsMessageConverter : IInstallationDetailsMessageConverter
    {
        public LoggerMessage ConvertToLoggerMessage(string message, params object[] messageParameters)
        {
            return new LoggerMessage(string.Format(CultureInfo.InvariantCulture, message, messageParameters));
        }
    }
}
