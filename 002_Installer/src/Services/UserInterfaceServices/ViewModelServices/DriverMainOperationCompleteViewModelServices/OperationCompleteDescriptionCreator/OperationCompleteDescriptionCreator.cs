/*
 * Chooses the description text for the completed-operation screen. A required reboot takes
 * precedence over the operation type. Otherwise only Repair has its own text. Every other type, or
 * an exception while reading resources, gives an empty string.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationCompleteViewModelServices.OperationCompleteDescriptionCreator
{
    public class OperationCompleteDescriptionCreator : IOperationCompleteDescriptionCreator
    {
        public string GetDescription(DeviceOperationType deviceOperationType, bool rebootRequired)
        {
            try
            {
                // Checked first, so a Repair that needs a reboot shows the reboot text, not the
                // repair text.
                if (rebootRequired)
                    return Lang.OperationCompleteView_ReboootRequired;

                if (deviceOperationType == DeviceOperationType.Repair)
                    return Lang.RepairCompleteView_UpdateDescription;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting description for OperationCompleteView.");
            }
            // Example: Update with rebootRequired false skips both branches and gets an empty
            // description here.
            return string.Empty;
        }
    }
}
