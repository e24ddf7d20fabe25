using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Installer.Core.Utilities.Logging
{
    /// <summary>
    /// Writes nothing until PrepareLogger; then appends each line to every prepared file. A file
    /// that cannot be written is skipped, so logging never throws into the catch blocks that call it.
    /// </summary>
    public static class Logger
    {
        private static readonly object _lock = new object();
        private static IList<string> _logFilePaths = new List<string>();

        public static bool IsLoggerPrepared { get; private set; }

        /// <summary>
        /// Creates each file or keeps it for appending. An IOException is left to the caller.
        /// </summary>
        public static void PrepareLogger(IEnumerable<string> logFilePaths)
        {
            var paths = logFilePaths?.ToList() ?? throw new ArgumentNullException(nameof(logFilePaths));
            lock (_lock)
            {
                foreach (var path in paths)
                {
                    File.AppendAllText(path, string.Empty);
                }

                _logFilePaths = paths;
                IsLoggerPrepared = true;
            }
        }

        public static void Message(string message) => Write("INFO", message);

        public static void Warning(string message) => Write("WARNING", message);

        public static void Error(string message) => Write("ERROR", message);

        public static void Exception(Exception ex) => Exception(ex, "An exception occurred.");

        /// <summary>
        /// Writes the message, then the type, message and stack trace of the exception and of each
        /// inner exception.
        /// </summary>
        public static void Exception(Exception ex, string message)
        {
            var text = new StringBuilder(message);
            for (var current = ex; current != null; current = current.InnerException)
            {
                text.AppendLine().Append(current.GetType().FullName).Append(": ").Append(current.Message);
                text.AppendLine().Append(current.StackTrace);
            }

            Write("EXCEPTION", text.ToString());
        }

        private static void Write(string level, string message)
        {
            lock (_lock)
            {
                if (!IsLoggerPrepared)
                {
                    return;
                }

                var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}";
                foreach (var path in _logFilePaths)
                {
                    try
                    {
                        File.AppendAllText(path, line);
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                    {
                        // The other files still get the line.
                    }
                }
            }
        }
    }
}
