/*
 * Contract that supplies the header string of the error model for a given DeviceOperationType.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public interface IErrorModelHeaderCreator
    {
        string GetHeader(DeviceOperationType deviceOperationType);
    }
}
