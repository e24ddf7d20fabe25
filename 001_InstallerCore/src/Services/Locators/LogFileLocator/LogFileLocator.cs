using System;
using System.Collections.Generic;
using System.IO;
using Installer.Core.Services.CommandLineArgsParser;

namespace Installer.Core.Services.Locators.LogFileLocator
{
    /// <summary>
    /// Reads the parsed switches on each access, so it must be used after the command line has
    /// been parsed.
    /// </summary>
    public class LogFileLocator : ILogFileLocator
    {
        private const string LogFileName = "Installer.log";
        private const string MupLogFileKey = "LOGFILE";
        private readonly IArgsParserService _argsParserService;

        public LogFileLocator(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        public string DefaultLogFileDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Installer", "Logs");

        public string DefaultLogFilePath => Path.Combine(DefaultLogFileDirectory, LogFileName);

        /// <summary>
        /// The default log, then the "--report" file, then the "-v LOGFILE=" file of the MUP mode.
        /// </summary>
        public IEnumerable<string> LogFilePaths
        {
            get
            {
                var paths = new List<string> { DefaultLogFilePath };
                if (AdditionalLogFilePath != null)
                {
                    paths.Add(AdditionalLogFilePath);
                }

                if (MupLogFilePath != null)
                {
                    paths.Add(MupLogFilePath);
                }

                return paths;
            }
        }

        public string AdditionalLogFilePath => _argsParserService.ParsedSwitches.Report;

        /// <summary>
        /// Read as LogFileCustomChecker reads it: "LOGFILE=\"C:\\a.log\"" gives C:\\a.log.
        /// </summary>
        private string MupLogFilePath
        {
            get
            {
                var mupMode = _argsParserService.ParsedSwitches.SpecialMupMode;
                var parts = mupMode?.Split('=');
                return mupMode?.StartsWith(MupLogFileKey, StringComparison.OrdinalIgnoreCase) == true && parts.Length >= 2
                    ? parts[1].Replace("\"", string.Empty, StringComparison.Ordinal)
                    : null;
            }
        }
    }
}
