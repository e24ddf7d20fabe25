using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public class OperationResultToExitCodeConverter : IOperationResultToExitCodeConverter
    {
        /// <summary>
        /// Canceled, null and fatal failures map to ERROR. Success or FailureButContinue, as the
        /// completion page shows them, map to REBOOT_REQUIRED with a reboot now or later, else SUCCESS.
        /// </summary>
        public WinExitCodes ConvertOpsResultToWinExitCode(IOperationResult? operationsResult)
        {
            try
            {
                if (operationsResult is null)
                {
                    // Thrown only so that the catch below logs it and returns ERROR.
                    throw new ArgumentNullException(nameof(operationsResult));
                }

                if (operationsResult.OperationResult == OperationResult.Canceled)
                {
                    return WinExitCodes.ERROR;
                }

                if (operationsResult.OperationResult is OperationResult.Success or OperationResult.FailureButContinue)
                {
                    if ((operationsResult.Reboot == RebootType.BeforeContinuationReboot) || (operationsResult.Reboot == RebootType.FinalReboot))
                    {
                        return WinExitCodes.REBOOT_REQUIRED;
                    }

                    return WinExitCodes.SUCCESS;
                }

                return WinExitCodes.ERROR;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while converting operating result to WinExitCode.");
            }

            return WinExitCodes.ERROR;
        }
    }
}
