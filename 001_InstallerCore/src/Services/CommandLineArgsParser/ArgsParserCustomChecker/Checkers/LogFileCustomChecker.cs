/*
 * Validates the two log-file paths the command line can carry: the --report value and a path
 * embedded in the special MUP mode string. Both format checks run before either location check,
 * and IsSafeLocation decides the location. The first failure records which of two localized
 * messages GenerateMessageOnError returns. A value that is absent is not checked.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;
using System.IO;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    public class LogFileCustomChecker : ICustomParserChecker
    {
        private readonly IPathSecureLocationChecker _pathSecureLocationChecker;
        /// <summary>
        /// Empty until a check fails; a later successful run does not clear it.
        /// </summary>
        private string _errorMessage = string.Empty;

        public LogFileCustomChecker(IPathSecureLocationChecker pathSecureLocationChecker)
        {
            _pathSecureLocationChecker = pathSecureLocationChecker;
        }

        public bool IsParsingSuccessful(Switches switches)
        {
            if (switches == null)
            {
                throw new ArgumentNullException(nameof(switches));
            }

            // The && short-circuits, so a bad extension is reported as a format error without
            // consulting the location checker.
            return CheckAdditionalLogFilePathsFormat(switches) && CheckAdditionalLogFilePathsLocation(switches);
        }

        public string GenerateMessageOnError()
        {
            return _errorMessage;
        }

        private static bool IsLogFileFormatValid(string filePath)
        {
            // Accepts .log, .txt or .tmp in any case. For example, "run.LOG" passes, but
            // "run.log.bak" fails because only the last extension counts.
            return Path.GetExtension(filePath).Equals(".log", StringComparison.OrdinalIgnoreCase)
                   || Path.GetExtension(filePath).Equals(".txt", StringComparison.OrdinalIgnoreCase)
                   || Path.GetExtension(filePath).Equals(".tmp", StringComparison.OrdinalIgnoreCase);
        }

        private static string GetAdditionalMupLogFilePath(string specialModeStr)
        {
            // When the mode string starts with LOGFILE, this returns the text between the first
            // and second '=' with the quotes removed. For example, LOGFILE="C:\logs\a.log" gives
            // C:\logs\a.log. Other modes, a missing '=' or a null string give null.
            if (specialModeStr?.StartsWith("LOGFILE", StringComparison.OrdinalIgnoreCase) == true)
            {
                var specialModeStrs = specialModeStr.Split('=');
                if (specialModeStrs.Length >= 2)
                {
                    return specialModeStrs[1].Replace("\"", string.Empty, StringComparison.Ordinal);
                }
            }

            return null;
        }

        private bool CheckAdditionalLogFilePathsFormat(Switches switches)
        {
            var messageOnError = Lang.CommandLineParser_LogFilePathInvalidFormatError;

            var regularLoggerPath = switches.Report;
            if (regularLoggerPath != null && !IsLogFileFormatValid(regularLoggerPath))
            {
                _errorMessage = messageOnError;
                return false;
            }

            var mupLoggerPath = GetAdditionalMupLogFilePath(switches.SpecialMupMode);
            if (mupLoggerPath != null && !IsLogFileFormatValid(mupLoggerPath))
            {
                _errorMessage = messageOnError;
                return false;
            }

            return true;
        }

        private bool CheckAdditionalLogFilePathsLocation(Switches switches)
        {
            var messageOnError = Lang.CommandLineParser_LogFilePathInvalidLocationError;

            var regularLoggerPath = switches.Report;
            if (regularLoggerPath != null && !_pathSecureLocationChecker.IsSafeLocation(regularLoggerPath))
            {
                _errorMessage = messageOnError;
                return false;
            }

            var mupLoggerPath = GetAdditionalMupLogFilePath(switches.SpecialMupMode);
            if (mupLoggerPath != null && !_pathSecureLocationChecker.IsSafeLocation(mupLoggerPath))
            {
                _errorMessage = messageOnError;
                return false;
            }

            return true;
        }
    }
}
