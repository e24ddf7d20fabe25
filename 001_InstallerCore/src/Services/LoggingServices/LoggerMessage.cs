namespace Installer.Core.Services.LoggingServices
{
    /// <summary>
    /// One already formatted line of the installation details.
    /// </summary>
    public class LoggerMessage
    {
        public LoggerMessage(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public override string ToString() => Message;
    }
}
