/*
 * When the version switch is set, lists each supported device bundle on the console with the
 * version of its matching installer INF, then waits for Enter. It returns DRIVER_FILE_NOT_FOUND
 * when there are no bundles and ERROR on an exception.
 */
using Installer.Core.Managers;
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Utilities.Logging;
using System;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes
{
    public sealed class OnlyVersionMode : IMode
    {
        private readonly IArgsParserService _argsParserService;
        private readonly IDeviceBundleCollector _deviceBundleCollector;

        public OnlyVersionMode(IArgsParserService argsParserService, IDeviceBundleCollector deviceBundleCollector)
        {
            _argsParserService = argsParserService;
            _deviceBundleCollector = deviceBundleCollector;
        }

        public bool MustBeExecuted => _argsParserService.ParsedSwitches.ShowVersion;
        public bool NeedsUI => false;
        public bool AfterExecutionNeedsClosing => true;
        public string LogOnStartMessage => "OnlyVersion mode has been started.";
        public string LogOnSuccessMessage => "OnlyVersion mode has been successfully completed.";
        public string LogOnFailureMessage => "OnlyVersion mode failed.";

        public async Task<WinExitCodes> ExecuteModeAsync()
        {
            try
            {
                // Only the display and other devices supported by the installer are listed.
                var devices = await _deviceBundleCollector.DisplayAndOtherDevicesSupportedByInstaller;
                if (devices.Count == 0)
                {
                    ConsoleManager.WriteLine("There is no devices supported by the driver of the installer.", ConsoleColor.White, ConsoleColor.Black);
                    // Both console paths wait for Enter before returning, so the output stays
                    // visible until the user confirms.
                    ConsoleManager.WaitForEnterKey();
                    return WinExitCodes.DRIVER_FILE_NOT_FOUND;
                }

                foreach (var bundle in devices)
                {
                    // Each line reads "<device name> - <version>"; a null bundle prints "Unknown
                    // device - NULL", and a missing INF or version prints NULL.
                    ConsoleManager.WriteLine($"{bundle?.Device.DisplayName ?? "Unknown device"} - {bundle?.MatchingInstallerInf?.Version?.ToString() ?? "NULL"}", ConsoleColor.White, ConsoleColor.Black);
                }

                ConsoleManager.WaitForEnterKey();
                return WinExitCodes.SUCCESS;
            }
            catch (Exception exception)
            {
                // An exception skips the Enter wait and is only logged before ERROR is returned.
                Logger.Exception(exception);
            }

            return WinExitCodes.ERROR;
        }
    }
}
