/*
 * Platform validator that reloads every device through the device loader on a thread-pool thread,
 * then reports the platform unprepared if any device carries problem code 14. A failure maps to
 * the auto-reboot error page, or in silent mode to REBOOT_REQUIRED_BEFORE_SETUP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    /// <summary>
    /// The devices are read again, because an earlier operation may have changed them. A device
    /// that waits for a restart (problem code CM_PROB_NEED_RESTART) leaves the platform unprepared.
    /// </summary>
    public class DeviceRebootRequiredValidator : IDeviceRebootRequiredValidator
    {
        private const int NeedRestartProblemCode = 14;

        private readonly IDeviceLoader _deviceLoader;

        public DeviceRebootRequiredValidator(IDeviceLoader deviceLoader)
        {
            _deviceLoader = deviceLoader ?? throw new ArgumentNullException(nameof(deviceLoader));
        }

        public ErrorStageViewModel ViewModelOnFailure => new ErrorStageViewModel(HandledExceptionType.AutoRebootRequired);

        public WinExitCodes ExitCodeOnError => WinExitCodes.REBOOT_REQUIRED_BEFORE_SETUP;

        public Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData)
        {
            return Task.Run(() =>
            {
                foreach (var deviceData in devicesData)
                {
                    // The check below reads DeviceProblemCode from these same device objects after
                    // Load has run for each of them.
                    _deviceLoader.Load(deviceData.Device);
                }

                // An empty collection counts as prepared, because All returns true when there are
                // no elements.
                return devicesData.All(d => d.Device.DeviceProblemCode != NeedRestartProblemCode);
            });
        }
    }
}
