/*
 * Marks a device as having corrupted files when its Device Manager problem code is one of the two
 * listed. A device that reports no problem code is never marked as corrupted.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker.Validators
{
    /// <summary>
    /// Device Manager reports CM_PROB_DRIVER_FAILED_LOAD (39) or CM_PROB_UNSIGNED_DRIVER (52):
    /// the driver files are damaged or missing.
    /// </summary>
    public class FilesCorruptionValidator : IDeviceValidator
    {
        private static readonly int[] ProblemCodes = { 39, 52 };

        private readonly IDevice _device;

        public FilesCorruptionValidator(IDevice device)
        {
            _device = device ?? throw new ArgumentNullException(nameof(device));
        }

        public DeviceCorruptionType DeviceCorruptionType => DeviceCorruptionType.FilesCorruption;

        /// <summary>
        /// The pattern match rejects a null code before Contains is called. The answer is computed
        /// synchronously and wrapped in a completed task.
        /// </summary>
        public Task<bool> IsDeviceCorruptedAsync() => Task.FromResult(_device.DeviceProblemCode is int code && ProblemCodes.Contains(code));
    }
}
