/*
 * Looks up the header of the completed-operation screen in a static table keyed by operation type.
 * A type missing from the table throws inside the try block. The exception is logged there, and
 * the default complete header is returned instead, so callers always receive a header string and
 * never an exception.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationCompleteViewModelServices.OperationCompleteHeaderCreator
{
    public class OperationCompleteHeaderCreator : IOperationCompleteHeaderCreator
    {
        /// <summary>
        /// The resource strings are read when the type is initialized and then kept, not re-read on
        /// each call. AutoInstall and Update map to the same install header.
        /// </summary>
        private static readonly IDictionary<DeviceOperationType, string> OperationCompleteHeaderDefinitions =
            new Dictionary<DeviceOperationType, string>
            {
                { DeviceOperationType.Uninstallation, Lang.UninstallCompleteView_Header },
                { DeviceOperationType.Repair, Lang.RepairCompleteView_CompleteHeader },
                { DeviceOperationType.AutoInstall, Lang.InstallCompleteView_Header },
                { DeviceOperationType.Update, Lang.InstallCompleteView_Header },
            };

        public string GetHeader(DeviceOperationType deviceOperationType)
        {
            try
            {
                if (OperationCompleteHeaderDefinitions.ContainsKey(deviceOperationType))
                    return OperationCompleteHeaderDefinitions[deviceOperationType];

                // Thrown only to reach the catch below, which logs the unmapped type; adding an
                // enum member without a table entry therefore shows the default header.
                throw new InvalidEnumArgumentException($"The type of device operation is unimplemented. {nameof(DeviceOperationType)} = {deviceOperationType}");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, @"Something went wrong while getting header for the ""DriverMainOperationCompleteViewModel"".");
            }
            return Lang.DefaultCompleteHeader;
        }
    }
}
