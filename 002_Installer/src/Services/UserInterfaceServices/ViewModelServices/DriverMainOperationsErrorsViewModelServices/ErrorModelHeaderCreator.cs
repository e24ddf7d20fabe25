/*
 * Chooses the header of the operation-errors screen from a static table keyed by operation type.
 * An unmapped type throws inside the try block and is logged there. The method then falls back to
 * the fatal-failure header, so callers always receive a string.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    /// <summary>
    /// Maps each operation type to its failure header; AutoInstall and Update share the install
    /// header.
    /// </summary>
    public class ErrorModelHeaderCreator : IErrorModelHeaderCreator
    {
        /// <summary>
        /// The resource values are captured when the type is first initialized, not looked up again
        /// on each call.
        /// </summary>
        private static readonly IDictionary<DeviceOperationType, string> DeviceOperationTypeHeaderDefinitions =
            new Dictionary<DeviceOperationType, string>
            {
                { DeviceOperationType.Uninstallation, Lang.ExceptionView_UninstallationFailedHeader },
                { DeviceOperationType.AutoInstall, Lang.ExceptionView_InstallationFailedHeader },
                { DeviceOperationType.Update, Lang.ExceptionView_InstallationFailedHeader },
                { DeviceOperationType.Repair, Lang.ExceptionView_RepairFailedHeader }
            };

        public string GetHeader(DeviceOperationType deviceOperationType)
        {
            try
            {
                if (DeviceOperationTypeHeaderDefinitions.ContainsKey(deviceOperationType))
                    return DeviceOperationTypeHeaderDefinitions[deviceOperationType];

                // Example: an enum member added without a table entry lands here, and the user
                // sees the fatal-failure header instead of an exception.
                throw new InvalidEnumArgumentException(
                    $"The type of device operation is not implemented. Type = {deviceOperationType}.");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting header of the error model.");
            }
            // This header also heads the fatal-failure model built by ErrorModelCreator, so both
            // failure routes look the same to the user.
            return Lang.ExceptionView_FatalfailureHeader;
        }
    }
}
