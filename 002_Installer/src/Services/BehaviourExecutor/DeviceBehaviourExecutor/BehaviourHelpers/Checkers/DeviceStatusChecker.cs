/*
 * Loads each device in turn and fails the whole batch as soon as one reports a problem code other
 * than 0, 12 or 14. The work runs on a thread-pool task. Every outcome, including an exception, is
 * returned as an operation result rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Readers.DevicesReader.DeviceLoader;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Checkers
{
    public class DeviceStatusChecker : IDeviceStatusChecker
    {
        private readonly IDeviceLoader _deviceLoader;

        public DeviceStatusChecker(IDeviceLoader deviceLoader)
        {
            _deviceLoader = deviceLoader;
        }

        public Task<IOperationResult> CheckDeviceStatusAsync(ICollection<DeviceDataBundle> devicesData)
        {
            return Task.Run(() =>
            {
                try
                {
                    foreach (var deviceData in devicesData)
                    {
                        // The device is loaded before DeviceProblemCode is read, so the code
                        // checked is the one present after loading.
                        _deviceLoader.Load(deviceData.Device);
                        var problemCode = deviceData.Device.DeviceProblemCode;
                        // A device with no problem code value is treated as passing.
                        if (problemCode.HasValue)
                        {
                            const int noProblem = 0;
                            const int needRestart    = 14;
                            const int normalConflict = 12;
                            // Example: code 10 logs an error and returns FatalFailure at once,
                            // leaving later devices unchecked, while codes 12 and 14 let the loop
                            // continue.
                            if (problemCode != noProblem &&
                                problemCode != needRestart &&
                                problemCode != normalConflict)
                            {
                                var deviceName = deviceData.Device.DisplayName ?? "NULL";
                                var code = problemCode?.ToString(CultureInfo.InvariantCulture) ?? "NULL";
                                Logger.Error("The \"" + deviceName + "\" device has problem. " +
                                                  "Device manager error code: \"" + code + "\".");
                                return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot);
                            }
                        }
                    }
                    // Reached only if every device passed; an empty collection also succeeds.
                    return ResultHelpers.GeneralSuccessfulResult;
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception, "Something went wrong while checking if any device has problem.");
                }
                return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot);
            });
        }
    }
}
