/*
 * Writes one registry value and records how to undo it. RunAsync captures any existing value of
 * the same name before writing. GetReverseOperations turns that capture into either a rewrite of
 * the old value or a delete of the new one. VerifyOperationResults checks afterwards that the
 * entry exists, and fails the plan only when the inherited StopOnErrors is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry
{
    /// <summary>
    /// Sets one value in a registry key, creating the key when it is missing. A value it
    /// overwrites is kept, so undoing the step after a failure restores it instead of deleting it.
    /// </summary>
    public class CreateRegistryEntryOperation : RegistryOperation,
        IReversibleOperationOnFailure,
        IReversibleOperationOnUninstall,
        IVerifiableOperation
    {
        private readonly RegistryEntry _entry;
        /// <summary>
        /// Null unless RunAsync found the entry already present; it decides which reverse operation
        /// GetReverseOperations builds.
        /// </summary>
        private RegistryEntry _overwrittenEntry;

        public CreateRegistryEntryOperation(RegistryKey registryKey, RegistryEntry entry)
        {
            Key = registryKey;
            _entry = entry ?? throw new ArgumentNullException(nameof(entry));
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_CreateRegistryEntryDescription,
                _entry.EntryName,
                Key);

        public override string OperationLoggerDescription =>
            $"Create \"{_entry.EntryName}\" registry entry in {Key}";

        public bool DisallowToRunAsReverse { get; set; }

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                // The && short-circuits, so EntryExists is never called on a missing key.
                if (Key.Exists && Key.EntryExists(_entry))
                {
                    _overwrittenEntry = Key.GetEntryWithExistingValue(_entry.EntryName);
                }

                await Key.SetEntryValueAsync(_entry).ConfigureAwait(false);
                // Set only after the write returns, so a failed write leaves the flag false and
                // the reverse executor skips the undo.
                OperationHasBeenExecuted = true;

                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with creating the {_entry.EntryName} entry in {Key}. Reason: {e.Message}.";
                // A write error is returned as a result, not thrown. StopOnErrors chooses between
                // FatalFailure, which stops and reverses the plan, and FailureButContinue. On
                // failure the reboot is always NoReboot.
                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public void VerifyOperationResults()
        {
            // When StopOnErrors is false, a missing entry passes verification.
            if (StopOnErrors && !(Key.Exists && Key.EntryExists(_entry)))
            {
                throw new DriverOperationException($"The {_entry.EntryName} entry in the {Key} does not exist (it should)");
            }
        }

        /// <summary>
        /// Built on each call from the state RunAsync left. Example: entry X already existed and
        /// was overwritten, so the reverse writes the captured entry back. If X did not exist, the
        /// reverse deletes X.
        /// </summary>
        public IList<DriverOperation> GetReverseOperations() => new List<DriverOperation>
        {
            _overwrittenEntry != null
                ? new CreateRegistryEntryOperation(Key, _overwrittenEntry)
                : new DeleteRegistryEntryOperation(Key, _entry)
        };
    }
}
