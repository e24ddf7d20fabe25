/*
 * Launches an executable installer and waits for it to finish, reporting success as a boolean.
 * Both methods follow one pattern: validate the path, start the process with or without an
 * argument string, block until it exits, then let EndedUpSuccessfully judge the outcome. Each
 * error is logged and returned as false instead of thrown.
 */
using Installer.Core.Extensions;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using System;
using System.Diagnostics;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.GeneralInstallers
{
    public class ExeInstaller : IExeInstaller
    {
        public bool Install(string filePath)
        {
            try
            {
                // A null or empty path is reported by throwing inside the try, so it is logged
                // like any other failure and the method returns false.
                if (string.IsNullOrEmpty(filePath))
                {
                    throw new InvalidOperationException("None component installer file path");
                }

                using var componentInstallerProcess = Process.Start(filePath);
                // Process.Start can return null when no new process is started; that case is also
                // routed to the catch.
                if (componentInstallerProcess == null)
                {
                    throw new InvalidOperationException("Cannot start extras component installation process without parameters.");
                }

                // Waits with no timeout, so a hanging installer blocks the caller indefinitely.
                componentInstallerProcess.WaitForExit();

                return componentInstallerProcess.EndedUpSuccessfully();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while executing installation of the EXE file.");
            }

            return false;
        }

        public bool InstallWithParams(string filePath, string parameters)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    throw new InvalidOperationException("None component installer file path");
                }

                using var componentInstallerProcess = Process.Start(filePath, parameters);
                if (componentInstallerProcess == null)
                {
                    throw new InvalidOperationException($"Cannot start extras component installation process with parameters \"{parameters}\".");
                }

                componentInstallerProcess.WaitForExit();

                return componentInstallerProcess.EndedUpSuccessfully();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while executing installation with parameters of the EXE file.");
            }

            return false;
        }
    }
}
