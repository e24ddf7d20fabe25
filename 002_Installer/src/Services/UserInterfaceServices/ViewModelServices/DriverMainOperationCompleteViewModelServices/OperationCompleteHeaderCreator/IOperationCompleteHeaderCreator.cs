/*
 * Contract for producing the header text of the operation-complete view from a
 * DeviceOperationType.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationCompleteViewModelServices.OperationCompleteHeaderCreator
{
    public interface IOperationCompleteHeaderCreator
    {
        string GetHeader(DeviceOperationType deviceOperationType);
    }
}
