using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector
{
    /// <summary>
    /// Supplies the system folder paths used by device operations.
    /// </summary>
    public class SystemVariableCollector : ISystemVariableCollector
    {
        public string SystemDirectoryPath => Environment.GetFolderPath(Environment.SpecialFolder.System);

        /// <summary>
        /// On a 64-bit OS this is the same System folder as SystemDirectoryPath. On a 32-bit OS it
        /// is empty.
        /// </summary>
        public string System64DirectoryPath => Environment.Is64BitOperatingSystem ? Environment.GetFolderPath(Environment.SpecialFolder.System) : string.Empty;

        public string ProgramFilesDirectory => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

        /// <summary>
        /// The native Program Files folder, which a 64-bit OS names in ProgramW6432 for 32-bit
        /// processes too; without that variable, the same value as ProgramFilesDirectory.
        /// </summary>
        public string ProgramFilesDirectoryForCurrentOs => Environment.GetEnvironmentVariable("ProgramW6432") ?? ProgramFilesDirectory;

        public string WindowsDirectory => Environment.GetFolderPath(Environment.SpecialFolder.Windows);
    }
}
