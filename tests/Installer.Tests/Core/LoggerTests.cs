/*
 * Checks that the static Logger, once prepared with two log files, writes both an info line and an
 * exception entry to each of them.
 */
using System;
using System.IO;
using Installer.Core.Utilities.Logging;
using Xunit;

namespace Installer.Tests.Core
{
    public class LoggerTests
    {
        [Fact]
        public void Lines_ReachEveryPreparedFile_WithTheExceptionChain()
        {
            var directory = Directory.CreateTempSubdirectory().FullName;
            var files = new[] { Path.Combine(directory, "a.log"), Path.Combine(directory, "b.log") };

            Logger.PrepareLogger(files);
            Logger.Message("started");
            Logger.Exception(new InvalidOperationException("outer", new IOException("inner")), "failed");

            foreach (var file in files)
            {
                var text = File.ReadAllText(file);
                Assert.Contains("[INFO] started", text);
                Assert.Contains("failed", text);
                // The inner IOException must appear by type and message, so the entry carries the
                // exception chain and not only the outer message.
                Assert.Contains("System.IO.IOException: inner", text);
            }

            Directory.Delete(directory, true);
        }
    }
}
