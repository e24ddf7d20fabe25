/*
 * Runs MSI packages through msiexec in quiet mode with no reboot and waits for completion,
 * returning whether the process ended successfully. Install uses only the fixed switches, while
 * InstallWithParams appends extra arguments. Any exception, including a failed start, is logged
 * and yields false.
 */
using Installer.Core.Extensions;
using Installer.Core.Utilities.Logging;
using System;
using System.Diagnostics;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.GeneralInstallers
{
    public class MsiPackageSilentInstaller : IMsiPackageSilentInstaller
    {
        public bool Install(string filePath)
        {
            try
            {
                using var processDetails = new Process();

                processDetails.StartInfo = new ProcessStartInfo()
                {
                    Arguments = $"/i  \"{filePath}\"  /qn /norestart",
                    FileName = "msiexec",
                };

                processDetails.Start();

                processDetails.WaitForExit();

                return processDetails.EndedUpSuccessfully();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while executing installation of the MSI package.");
            }

            return false;
        }

        public bool InstallWithParams(string filePath, params string[] additionalParams)
        {
            try
            {
                using var processDetails = new Process();

                processDetails.StartInfo = new ProcessStartInfo()
                {
                    Arguments = $"/i \"{filePath}\" /qn /norestart {string.Join(" ", additionalParams)}",
                    FileName = "msiexec",
                };

                processDetails.Start();

                processDetails.WaitForExit();

                return processDetails.EndedUpSuccessfully();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while executing installation with parameters of the MSI package .");
            }

            return false;
        }
    }
}
