/*
 * Turns the validator's platform-prepared check into an operation result that carries a reboot
 * type. A prepared platform gives Success with NoReboot. An unprepared one gives Success with the
 * reboot type the caller passed in. If the check throws, the result is FatalFailure with NoReboot.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Checkers
{
    public class DeviceRebootChecker : IDeviceRebootChecker
    {
        private readonly IDeviceRebootRequiredValidator _deviceRebootRequiredValidator;

        public DeviceRebootChecker(IDeviceRebootRequiredValidator deviceRebootRequiredValidator)
        {
            _deviceRebootRequiredValidator = deviceRebootRequiredValidator ?? throw new ArgumentNullException(nameof(deviceRebootRequiredValidator));
        }

        public async Task<IOperationResult> IsDeviceRebootRequiredAsync(ICollection<DeviceDataBundle> devicesData, RebootType rebootTypeWhenRebootIsNeeded)
        {
            try
            {
                var isPlatformPrepared = await _deviceRebootRequiredValidator.IsPlatformPreparedAsync(devicesData).ConfigureAwait(false);
                // The caller picks which reboot type a needed reboot maps to; this method only
                // decides whether one is needed.
                var rebootType = isPlatformPrepared
                                     ? RebootType.NoReboot
                                     : rebootTypeWhenRebootIsNeeded;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, rebootType);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while checking reboot.");
            }
            // Reached only after a logged exception; failures come back as results and are never
            // thrown.
            return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot);
        }
    }
}
