/*
 * Declares building the completion description for a device operation, which takes whether a
 * reboot is required as a second input.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationCompleteViewModelServices.OperationCompleteDescriptionCreator
{
    public interface IOperationCompleteDescriptionCreator
    {
        string GetDescription(DeviceOperationType deviceOperationType, bool rebootRequired);
    }
}
