/*
 * Builds the audio driver uninstall plan: GetOrderedOperations checks that every bundle carries a
 * MediaInfFile, stores the input, resets the shared operation bag and calls Setup, which adds a
 * single UninstallInfOperation over the flagged audio bundles. Results come back sorted by
 * UninstallationExecutionOrder, and failures are logged and yield an empty list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.MediaDevicesDefinition
{
    public class AudioUninstallOperationDefiner : IAudioUninstallOperationDefiner
    {
        private readonly ConcurrentBag<DriverOperation> _operations = new ConcurrentBag<DriverOperation>();
        private readonly Audio _audio = new Audio();
        private ICollection<DriverDataBundle> _driverData;
        public DriverOperationType DriverOperationType => DriverOperationType.Uninstallation;

        public IEnumerable<DriverOperation> GetOrderedOperations(ICollection<DriverDataBundle> driverData)
        {
            try
            {
                // An empty collection passes this check and still yields one operation with no
                // bundles, while a null one throws inside Any and ends in the catch.
                if (driverData.Any(d => d.InfFile is not MediaInfFile))
                    throw new InvalidOperationException("Some of drivers are not type of \"MediaInfFile\". Definition = \"AudioUninstallOperationDefiner\".");

                // Must be assigned before Setup, since AudioDriverDataBundles reads this field.
                _driverData = driverData;
                _operations.Clear();
                Setup();

                // OrderBy is deferred, so the sort runs only when the caller enumerates.
                return _operations.OrderBy(operation => operation.UninstallationExecutionOrder);
            }
            catch (Exception exception) { Logger.Exception(exception, "Something went wrong while getting audio uninstall operations."); }

            // Reached only after a logged exception.
            return new List<DriverOperation>();
        }

        /// <summary>
        /// Filtered lazily, so Setup copies it with ToList and the operation keeps a fixed list.
        /// </summary>
        private IEnumerable<DriverDataBundle> AudioDriverDataBundles => _driverData.Where(d => d.InfFile is MediaInfFile mi && mi.IsIntelAudioDriver);

        private void Setup()
        {
            // The bag was cleared by GetOrderedOperations, so each call returns one step.
            _operations.Add(new UninstallInfOperation(AudioDriverDataBundles.ToList(), _audio) { UninstallationExecutionOrder = 1 });
        }
    }
}
