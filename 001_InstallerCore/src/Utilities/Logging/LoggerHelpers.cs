namespace Installer.Core.Utilities.Logging
{
    public static class LoggerHelpers
    {
        private const string BannerLine = "====================";

        public static void AddMessageWithLoggingStart() => Logger.Message($"{BannerLine} Logging started {BannerLine}");

        public static void AddMessageWithLoggingEnd() => Logger.Message($"{BannerLine} Logging finished {BannerLine}");
    }
}
