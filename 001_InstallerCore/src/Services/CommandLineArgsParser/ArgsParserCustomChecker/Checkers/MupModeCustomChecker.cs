/*
 * Accepts the special MUP mode string when it is absent or contains EXTRACTDRIVERS or LOGFILE
 * anywhere, ignoring case. Otherwise the fixed MUP-mode error text is reported.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    public class MupModeCustomChecker : ICustomParserChecker
    {
        public string GenerateMessageOnError()
        {
            return Lang.CommandLineParser_MupModeError;
        }

        public bool IsParsingSuccessful(Switches switches)
        {
            if (switches == null)
            {
                throw new ArgumentNullException(nameof(switches));
            }

            var actualArgStr = switches.SpecialMupMode;

            // For example, "logfile=x.log" and "ExtractDrivers" both pass; LogFileCustomChecker
            // checks the LOGFILE path itself.
            return actualArgStr == null || IsValidExtractDriverMode(actualArgStr) || IsValidLogFileMode(actualArgStr);
        }

        private static bool IsValidLogFileMode(string specialMupMode)
        {
            return specialMupMode.Contains("LOGFILE", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsValidExtractDriverMode(string specialMupMode)
        {
            return specialMupMode.Contains("EXTRACTDRIVERS", StringComparison.OrdinalIgnoreCase);
        }
    }
}
