/*
 * Builds the model shown on the operation-errors screen from a header, a description and a
 * reboot-button flag, each supplied by an injected helper. The overload taking a Windows error
 * code routes the description through the code-aware creator and asks the reboot definer about the
 * button. The overload without a code uses the plain per-operation description and keeps the
 * button hidden. If an exception escapes the helpers, both overloads return a generic
 * fatal-failure model.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;
using System;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public class ErrorModelCreator : IErrorModelCreator
    {
        private readonly IErrorModelHeaderCreator _errorModelHeaderCreator;
        private readonly IErrorModelWithWinCodeDescriptionCreator _errorModelWithWinCodeDescriptionCreator;
        private readonly IErrorModelWithoutWinCodeDescriptionCreator _errorModelWithoutWinCodeDescriptionCreator;
        private readonly IAutoRebootDefiner _autoRebootDefiner;

        /// <summary>
        /// The arguments are stored without null checks. A null helper therefore surfaces as a
        /// NullReferenceException inside CreateErrorModel, which the catch turns into the
        /// fatal-failure model.
        /// </summary>
        public ErrorModelCreator(IErrorModelHeaderCreator errorModelHeaderCreator,
            IErrorModelWithWinCodeDescriptionCreator errorModelWithWinCodeDescriptionCreator,
            IErrorModelWithoutWinCodeDescriptionCreator errorModelWithoutWinCodeDescriptionCreator,
            IAutoRebootDefiner autoRebootDefiner)
        {
            _errorModelHeaderCreator = errorModelHeaderCreator;
            _errorModelWithWinCodeDescriptionCreator = errorModelWithWinCodeDescriptionCreator;
            _errorModelWithoutWinCodeDescriptionCreator = errorModelWithoutWinCodeDescriptionCreator;
            _autoRebootDefiner = autoRebootDefiner;
        }

        /// <summary>
        /// Example: AutoInstall with code 1072 gives the installation-failed header, the
        /// description specific to 1072 with its hex code and exit code, and a visible reboot
        /// button, because 1072 is in the auto-reboot list.
        /// </summary>
        public OperationErrorsModel CreateErrorModel(DeviceOperationType deviceOperationType, int winApiErrorCode)
        {
            try
            {
                var errorModel = new OperationErrorsModel();

                var header = _errorModelHeaderCreator.GetHeader(deviceOperationType);
                var description = _errorModelWithWinCodeDescriptionCreator.GetDescription(deviceOperationType, winApiErrorCode);
                var rebootIsNeeded = _autoRebootDefiner.IsRebootWithAutoInstallButtonNeeded(winApiErrorCode);

                // The model is filled only after all three lookups have returned, so the caller
                // never receives a half-built model from this path.
                errorModel.OperationErrorsHeader = header;
                errorModel.OperationDescription = description;
                errorModel.IsRebootWithAutoInstallButtonVisible = rebootIsNeeded;

                return errorModel;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while creating error model.");
            }
            // Reached only when something throws outside the helpers' own try blocks, since each
            // helper already returns its own fallback text on failure.
            return new OperationErrorsModel
            {
                OperationErrorsHeader = Lang.ExceptionView_FatalfailureHeader,
                OperationDescription = Lang.ExceptionView_FatalFailureDescription,
                IsRebootWithAutoInstallButtonVisible = false
            };
        }

        /// <summary>
        /// Used when no Windows error code is available. The reboot button stays hidden whatever
        /// the operation type.
        /// </summary>
        public OperationErrorsModel CreateErrorModel(DeviceOperationType deviceOperationType)
        {
            try
            {
                var errorModel = new OperationErrorsModel();
                var header = _errorModelHeaderCreator.GetHeader(deviceOperationType);
                var description = _errorModelWithoutWinCodeDescriptionCreator.GetDescription(deviceOperationType);

                errorModel.OperationErrorsHeader = header;
                errorModel.OperationDescription = description;
                errorModel.IsRebootWithAutoInstallButtonVisible = false;

                return errorModel;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while creating error model.");
            }
            return new OperationErrorsModel
            {
                OperationErrorsHeader = Lang.ExceptionView_FatalfailureHeader,
                OperationDescription = Lang.ExceptionView_FatalFailureDescription,
                IsRebootWithAutoInstallButtonVisible = false
            };
        }
    }
}
