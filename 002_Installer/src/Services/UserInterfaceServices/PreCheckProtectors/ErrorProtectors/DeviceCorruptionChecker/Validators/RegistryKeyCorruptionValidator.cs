/*
 * Flags a device's registry data as corrupted when its Device Manager problem code matches one of
 * the two listed codes. A device without a problem code never counts as corrupted.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker.Validators
{
    /// <summary>
    /// Device Manager reports CM_PROB_REGISTRY (19) or CM_PROB_DRIVER_SERVICE_KEY_INVALID (40):
    /// the device's registry data is damaged.
    /// </summary>
    public class RegistryKeyCorruptionValidator : IDeviceValidator
    {
        private static readonly int[] ProblemCodes = { 19, 40 };

        private readonly IDevice _device;

        public RegistryKeyCorruptionValidator(IDevice device)
        {
            _device = device ?? throw new ArgumentNullException(nameof(device));
        }

        public DeviceCorruptionType DeviceCorruptionType => DeviceCorruptionType.RegistryKeyCorruption;

        /// <summary>
        /// A null DeviceProblemCode fails the pattern and yields false. No asynchronous work
        /// happens; the result is returned as an already finished task.
        /// </summary>
        public Task<bool> IsDeviceCorruptedAsync() => Task.FromResult(_device.DeviceProblemCode is int code && ProblemCodes.Contains(code));
    }
}
