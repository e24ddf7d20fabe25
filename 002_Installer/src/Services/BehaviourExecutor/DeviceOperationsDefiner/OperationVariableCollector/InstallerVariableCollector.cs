/*
 * Supplies path and culture values used by installer operations. These are the product folder
 * under native Program Files, the OS install UI culture, the installer's directory and executable
 * name, and the default log file path. Every value except the installer directory is recomputed on
 * each read.
 */
using System;
using System.Globalization;
using System.IO;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Locators.LogFileLocator;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector
{
    public class InstallerVariableCollector : IInstallerVariableCollector
    {
        private const string ProductName = "Intel(R) Processor Graphics";

        private readonly ILogFileLocator _logFileLocator;
        private readonly IInstallerLocator _installerLocator;

        /// <summary>
        /// Static, so the first resolved directory is shared by all instances for the rest of the
        /// process.
        /// </summary>
        private static string? _installerDirectoryPath;

        public InstallerVariableCollector(ILogFileLocator logFileLocator, IInstallerLocator installerLocator)
        {
            _logFileLocator = logFileLocator ?? throw new ArgumentNullException(nameof(logFileLocator));
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
        }

        /// <summary>
        /// ProgramW6432 names the native Program Files folder even for a 32-bit process on 64-bit
        /// Windows. The result is that folder followed by Intel\Intel(R) Processor Graphics.
        /// </summary>
        public string InstalledDriverDirectoryPath =>
            Path.Combine(Environment.GetEnvironmentVariable("ProgramW6432") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Intel", ProductName);

        /// <summary>
        /// InstalledUICulture is the UI culture of the OS installation, not the current thread's
        /// culture.
        /// </summary>
        public string InstallerLanguageName => CultureInfo.InstalledUICulture.Name;

        /// <summary>
        /// The throw happens before assignment, so a null location is not cached and the next read
        /// asks the locator again.
        /// </summary>
        public string InstallerDirectoryPath => _installerDirectoryPath ??= (_installerLocator.GetInstallerExeLocation() ??
                                                                             throw new InvalidOperationException("Installer directory path is NULL"));

        public string LogPath => _logFileLocator.DefaultLogFilePath;

        /// <summary>
        /// A null location becomes an empty string, for which Path.GetFileName returns an empty
        /// string instead of throwing.
        /// </summary>
        public string InstallerExeName => Path.GetFileName(_installerLocator.GetInstallerExeLocationWithFileName() ?? string.Empty);
    }
}
