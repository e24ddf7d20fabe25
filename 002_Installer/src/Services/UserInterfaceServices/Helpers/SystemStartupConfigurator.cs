/*
 * Writes a one-time command under the machine-wide RunOnce key that starts the current executable
 * again in auto-install mode. The device operation is mapped to one of three auto-install names,
 * joined to the stage by the split separator, and any extra parameters are appended after it.
 * Writing to HKLM usually needs administrator rights. Any failure is logged, and the task then
 * returns false instead of throwing.
 */
using System;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Microsoft.Win32;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public class SystemStartupConfigurator : ISystemStartupConfigurator
    {
        private const string RunOnceKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
        private const string RunOnceValueName = "InstallerAutoInstall";

        /// <summary>
        /// Windows runs the entry once at the next logon: the installer starts again with
        /// --autoinstall "operation=stage". Auto-install knows only update, start over and
        /// uninstall, so every other operation resumes as an update.
        /// </summary>
        public Task<bool> ConfigureRunOnceTaskForAutoInstallAsync(DeviceOperationType deviceOperationType, string autoInstallStage, params string[] additionalParams)
        {
            return Task.Run(() =>
            {
                try
                {
                    var operation = deviceOperationType switch
                    {
                        DeviceOperationType.StartOver => Constants.AutoInstallMode_InstallationType_StartOver,
                        DeviceOperationType.Uninstallation => Constants.AutoInstallMode_InstallationType_Uninstall,
                        _ => Constants.AutoInstallMode_InstallationType_Update
                    };
                    // For an uninstallation at stage S with no extra parameters, the value is
                    // "<exe>" --autoinstall "<uninstall name><separator>S". TrimEnd drops the
                    // trailing space left by the empty join.
                    var command = $"\"{Environment.ProcessPath}\" --autoinstall \"{operation}{Constants.AutoInstallMode_SplitSeparator}{autoInstallStage}\" {string.Join(" ", additionalParams)}".TrimEnd();

                    using var runOnceKey = Registry.LocalMachine.CreateSubKey(RunOnceKeyPath);
                    // The fixed value name replaces an earlier entry from this installer instead
                    // of adding a second one.
                    runOnceKey.SetValue(RunOnceValueName, command, RegistryValueKind.String);
                    Logger.Message($"The installer will run once after the restart: {command}");

                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex, "Something went wrong while configuring the run-once task for auto-install.");
                }

                return false;
            });
        }
    }
}
