/*
 * Creates one registry key as a plan step. It sets OperationHasBeenExecuted once the creation call
 * returns, and turns any exception into a failure result whose severity follows StopOnErrors. It
 * implements none of the reverse or verify interfaces, so the operation executor never verifies
 * it. During a reversal the reverse executor only logs it as having nothing to reverse.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry
{
    /// <summary>
    /// Creates a registry key; a key that already exists counts as a pass.
    /// </summary>
    public class CreateRegistrySubKeyOperation : RegistryOperation
    {
        public CreateRegistrySubKeyOperation(RegistryKey registryKey)
        {
            Key = registryKey;
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_CreateRegistrySubKeyDescription,
                Key.SubKeyName);

        public override string OperationLoggerDescription => $"Create \"{Key.SubKeyName}\" registry key";

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                await Key.CreateAsync().ConfigureAwait(false);
                OperationHasBeenExecuted = true;

                // On success the inherited RebootType is passed through, so the final merge can
                // still ask for a reboot.
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with creating the {Key} key. Reason: {e.Message}.";
                // The message carries the exception text, and the reboot is NoReboot whatever
                // RebootType holds.
                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }
    }
}
