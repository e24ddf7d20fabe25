/*
 * Deletes a registry key after saving its entries, so the key and its values can be recreated on
 * undo. RunAsync skips a key that has entries when deleteKeyIfNotEmpty is false, yet still reports
 * success. DeleteKeyAsync stores the entries in _backupEntries before deleting, and
 * GetReverseOperations rebuilds the key from that list. VerifyOperationResults checks that the key
 * is gone.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading.Tasks;
    using Core.Utilities.Logging;
    using DeviceOperationExecutor.Helpers.Registry.Entry;
    using DeviceOperationExecutor.Helpers.Registry.Key;
    using Installer.Core.Models.Enums;
    using Installer.Core.Models.Results;
    using Installer.Core.Resources.Languages;
    using Installer.Core.Utilities;

    public class DeleteRegistrySubKeyOperation : RegistryOperation, IReversibleOperationOnFailure, IReversibleOperationOnUninstall, IVerifiableOperation
    {
        private readonly bool _deleteIfNotEmpty;
        /// <summary>
        /// Null until DeleteKeyAsync has run; a null list means no delete was attempted and nothing
        /// is restored.
        /// </summary>
        private IList<RegistryEntry> _backupEntries;

        public DeleteRegistrySubKeyOperation(RegistryKey registryKey, bool deleteKeyIfNotEmpty = true)
        {
            this.Key = registryKey;
            this._deleteIfNotEmpty = deleteKeyIfNotEmpty;
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_DeleteRegistrySubKeyDescription,
                this.Key.SubKeyName);

        public override string OperationLoggerDescription => $"Delete \"{this.Key.SubKeyName}\" registry key";

        public bool DisallowToRunAsReverse { get; set; }

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                if (this.Key.ContainsAnyEntries())
                {
                    if (this._deleteIfNotEmpty)
                    {
                        await this.DeleteKeyAsync()
                            .ConfigureAwait(false);
                        this.OperationHasBeenExecuted = true;
                    }
                }
                else
                {
                    await this.DeleteKeyAsync()
                        .ConfigureAwait(false);
                    this.OperationHasBeenExecuted = true;
                }

                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                // Errors from DeleteKeyAsync arrive already wrapped, so this message holds the
                // wrapped message inside its own Reason.
                var message = $"Something went wrong while deleting registry sub key. Reason: {e.Message}";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public void VerifyOperationResults()
        {
            // When errors are not ignored, a key left in place because it had entries and
            // deleteKeyIfNotEmpty was false also fails here.
            if (this.Key.Exists && this.StopOnErrors)
            {
                throw new DriverOperationException($"The {this.Key} key still exists (it shouldn't)");
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            var list = new List<DriverOperation>();
            if (this._backupEntries == null)
            {
                return list;
            }

            if (this.Key.Exists == false)
            {
                // The key is added to the list first, so the entry operations after it have a key
                // to write to.
                list.Add(new CreateRegistrySubKeyOperation(this.Key));
            }

            foreach (var registryEntry in this._backupEntries)
            {
                list.Add(new CreateRegistryEntryOperation(this.Key, registryEntry));
            }

            return list;
        }

        private async Task DeleteKeyAsync()
        {
            try
            {
                // Entries are saved before the delete. If reading them throws, the key is not
                // deleted; if the delete itself fails, the saved list stays set.
                this.BackupKeyEntries();
                await this.Key.DeleteAsync()
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new DriverOperationException($"Problem with deleting the {this.Key} key. Reason: {e.Message}.", e);
            }
        }

        private void BackupKeyEntries()
        {
            this._backupEntries = this.Key.GetExistingEntries();
        }
    }
}
