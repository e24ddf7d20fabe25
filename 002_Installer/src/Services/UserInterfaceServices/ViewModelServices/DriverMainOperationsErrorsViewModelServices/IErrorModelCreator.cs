/*
 * Contract that builds an OperationErrorsModel for a device operation, either with or without a
 * Windows API error code.
 */
using Installer.Core.Models.Enums;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public interface IErrorModelCreator
    {
        OperationErrorsModel CreateErrorModel(DeviceOperationType deviceOperationType, int winApiErrorCode);
        /// <summary>
        /// Overload for the case where no Windows API error code is available.
        /// </summary>
        OperationErrorsModel CreateErrorModel(DeviceOperationType deviceOperationType);
    }
}
