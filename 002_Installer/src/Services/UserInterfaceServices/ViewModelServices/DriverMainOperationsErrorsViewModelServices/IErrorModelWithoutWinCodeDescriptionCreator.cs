/*
 * Contract for the error description text used when no Windows API error code is known, chosen
 * from the operation type alone.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public interface IErrorModelWithoutWinCodeDescriptionCreator
    {
        string GetDescription(DeviceOperationType deviceOperationType);
    }
}
