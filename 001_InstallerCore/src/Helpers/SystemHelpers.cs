using System;
using System.IO;
using System.Linq;
using System.Management;
using Microsoft.Win32;

namespace Installer.Core.Helpers
{
    public static class SystemHelpers
    {
        /// <summary>
        /// Null when the boot options cannot be read.
        /// </summary>
        public static bool? IsTestSigningEnabled()
        {
            using var controlKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control");
            var startOptions = controlKey?.GetValue("SystemStartOptions") as string;
            return startOptions?.Contains("TESTSIGNING", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The background video needs the media player library, which some Windows editions lack.
        /// </summary>
        public static bool MediaPlayerExists() => File.Exists(Path.Combine(Environment.SystemDirectory, "wmp.dll"));

        /// <summary>
        /// In MHz, from the first processor; null when none is reported.
        /// </summary>
        public static uint? GetProcessorMaxClock()
        {
            using var searcher = new ManagementObjectSearcher("SELECT MaxClockSpeed FROM Win32_Processor");
            using var processors = searcher.Get();
            return processors.Cast<ManagementBaseObject>().Select(processor => (uint?)processor["MaxClockSpeed"]).FirstOrDefault();
        }
    }
}
