/*
 * Contract for the error description text used when a Windows API error code is known, chosen
 * together with the operation type.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public interface IErrorModelWithWinCodeDescriptionCreator
    {
        string GetDescription(DeviceOperationType deviceOperationType, int winApiErrorCode);
    }
}
