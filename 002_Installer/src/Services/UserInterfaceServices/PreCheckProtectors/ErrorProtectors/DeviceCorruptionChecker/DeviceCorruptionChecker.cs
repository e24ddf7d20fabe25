/*
 * Pre-install UI check that goes through the devices currently bound to a driver and creates a new
 * validator from every factory for each device. The first validator that reports corruption logs a
 * warning naming its corruption type, stores a start-over stage view model as ViewModelOnFailure
 * and ends the scan. Devices whose InfUsedByDevice is null are skipped. When nothing is found, the
 * property is not assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker.Validators;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker
{
    /// <summary>
    /// Every validator is made for each device that has a driver in use; the first corruption
    /// found offers the repair.
    /// </summary>
    public class DeviceCorruptionChecker : IDeviceCorruptionChecker
    {
        private readonly IEnumerable<Func<IDevice, IDeviceValidator>> _deviceValidatorFactories;

        public DeviceCorruptionChecker(IEnumerable<Func<IDevice, IDeviceValidator>> deviceValidatorFactories)
        {
            _deviceValidatorFactories = deviceValidatorFactories ?? throw new ArgumentNullException(nameof(deviceValidatorFactories));
        }

        public string UiStatusBarMessage => Lang.CheckingDriverStep_CheckingDevicesStatusMsg;

        public BaseViewModel ViewModelOnFailure { get; private set; }

        public async Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            // Devices are checked in collection order and factories in their injected order, so
            // the first match in that order decides which corruption type is logged.
            foreach (var deviceData in devicesToCheck.Where(d => d.InfUsedByDevice != null))
            {
                foreach (var createDeviceValidator in _deviceValidatorFactories)
                {
                    var deviceValidator = createDeviceValidator(deviceData.Device);
                    if (await deviceValidator.IsDeviceCorruptedAsync().ConfigureAwait(false))
                    {
                        Logger.Warning($"The \"{deviceData.Device.DisplayName}\" device is corrupted: {deviceValidator.DeviceCorruptionType}.");
                        // Nothing records an earlier repair, so the repair is always offered.
                        ViewModelOnFailure = new StartOverInstallationStageViewModel(true, false);
                        // Returning here leaves both loops, so no later device or validator is
                        // checked once a corruption has been found.
                        return;
                    }
                }
            }
        }
    }
}
