/*
 * Adds Process helpers for exit status and parent lookup. The parent is found through Windows
 * performance counters in two steps: FindIndexedProcessName turns a pid into its counter instance
 * name, then FindPidFromIndexedProcessName reads that instance's creating-process id and opens
 * that process.
 */
using System.Diagnostics;
using Installer.Core.Services.LoggingServices;
using System;

namespace Installer.Core.Extensions
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// ExitCode can only be read once the process has exited, so that is checked first; exit
        /// code 0 counts as success and any other code returns false.
        /// </summary>
        public static bool EndedUpSuccessfully(this Process process)
        {
            if (process == null)
            {
                throw new ArgumentNullException(nameof(process));
            }

            if (!process.HasExited)
            {
                throw new ArgumentException("Process return code check attempt, while the process has not ended up yet", nameof(process));
            }

            return process.ExitCode == 0;
        }

        public static Process Parent(this Process process)
        {
            if (process == null)
            {
                return null;
            }

            return FindPidFromIndexedProcessName(FindIndexedProcessName(process.Id));
        }

        private static string FindIndexedProcessName(int pid)
        {
            var processName = Process.GetProcessById(pid).ProcessName;
            var processesByName = Process.GetProcessesByName(processName);
            string processIndexedName = string.Empty;

            for (int i = 0; i  < processesByName.Length; i++)
            {
                // Counter instances of processes that share a name are name, name#1, name#2 and so
                // on; three processes named app give app, app#1 and app#2.
                processIndexedName = i == 0 ? processName : processName + "#" + i;
                using (var processIdCounter = new PerformanceCounter("Process", "ID Process", processIndexedName))
                {
                    if ((int)processIdCounter.NextValue() == pid)
                    {
                        return processIndexedName;
                    }
                }
            }

            // With no match, the last name tried is returned, or an empty string when no process
            // has that name.
            return processIndexedName;
        }

        private static Process FindPidFromIndexedProcessName(string indexedProcessName)
        {
            using (var parentIdCounter = new PerformanceCounter("Process", "Creating Process ID", indexedProcessName))
            {
                return Process.GetProcessById((int)parentIdCounter.NextValue());
            }
        }
    }
}
