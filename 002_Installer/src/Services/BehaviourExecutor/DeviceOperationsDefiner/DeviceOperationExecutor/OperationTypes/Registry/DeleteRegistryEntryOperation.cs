/*
 * Deletes one named value from a registry key and can recreate it on undo. The name comes from
 * either constructor, a RegistryEntry or a plain string, and EntryName prefers the string.
 * RunAsync treats a missing key as success; otherwise it deletes through the key helper and
 * reports a result whose severity follows StopOnErrors. GetReverseOperations reads the current
 * value from the registry and does not use a stored backup.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading.Tasks;
    using DeviceOperationExecutor.Helpers.Registry.Key;
    using Helpers.Registry.Entry;
    using Installer.Core.Models.Enums;
    using Installer.Core.Models.Results;
    using Installer.Core.Resources.Languages;
    using Installer.Core.Utilities;

    public class DeleteRegistryEntryOperation : RegistryOperation,
        IReversibleOperationOnFailure,
        IReversibleOperationOnUninstall,
        IVerifiableOperation
    {
        private readonly RegistryEntry _entry;
        private readonly string _entryName;

        public DeleteRegistryEntryOperation(RegistryKey registryKey, RegistryEntry entry)
        {
            this.Key = registryKey;
            this._entry = entry ?? throw new ArgumentNullException(nameof(entry));

            // An entry without a name is rejected here, so EntryName can throw only if neither
            // field was set.
            if (entry.EntryName == null)
            {
                throw new ArgumentException("The specified entry is NULL.");
            }
        }

        public DeleteRegistryEntryOperation(RegistryKey registryKey, string entryName)
        {
            this.Key = registryKey;
            this._entryName = entryName ?? throw new ArgumentNullException(nameof(entryName));
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_DeleteRegistryEntryDescription,
                this.EntryName,
                this.Key);

        public override string OperationLoggerDescription =>
            $"Delete \"{this.EntryName}\" registry entry in {this.Key}";

        public bool DisallowToRunAsReverse { get; }

        private string EntryName =>
            this._entryName
            ?? this._entry?.EntryName
            ?? throw new InvalidOperationException("The EntryName has not been set.");

        public override async Task<IOperationResult> RunAsync()
        {
            // A missing key counts as already deleted, and OperationHasBeenExecuted stays false.
            if (this.Key.Exists == false)
            {
                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }

            try
            {
                await this.Key.DeleteEntryAsync(this.EntryName)
                    .ConfigureAwait(false);

                this.OperationHasBeenExecuted = true;

                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message =
                    $"Problem with deleting the {this.EntryName} entry in {this.Key}. Reason: {e.Message}.";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public void VerifyOperationResults()
        {
            // Throws only when both the key and the entry still exist and errors are not ignored.
            if (this.Key.Exists && this.Key.EntryExists(this.EntryName) && this.StopOnErrors)
            {
                throw new DriverOperationException($"The {this.EntryName} entry in the {this.Key} still exist (it shouldn't)");
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            var list = new List<DriverOperation>();
            // The value is read live, so this returns a recreate operation only while the entry
            // still exists. Called after RunAsync has deleted it, the list is empty.
            if (!this.Key.EntryExists(this.EntryName))
            {
                return list;
            }

            var registryEntry = this.Key.GetEntryWithExistingValue(this.EntryName);
            var createRegistryEntryOperation = new CreateRegistryEntryOperation(this.Key, registryEntry);
            list.Add(createRegistryEntryOperation);

            return list;
        }
    }
}
