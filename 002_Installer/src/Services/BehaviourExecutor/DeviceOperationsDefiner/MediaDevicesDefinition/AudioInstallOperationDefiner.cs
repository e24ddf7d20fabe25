/*
 * Builds the ordered driver operations for an audio install. Every bundle must carry a
 * MediaInfFile or the call logs an error and returns an empty list. The bundles flagged as Intel
 * audio drivers are then wrapped in a single InstallInfOperation with ExecutionOrder 0. Each call
 * stores its input in _driverData and refills _operations, so the next call replaces what the
 * previous one left there.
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
    public class AudioInstallOperationDefiner : IAudioInstallOperationDefiner
    {
        /// <summary>
        /// Cleared on each call, so repeated calls do not return duplicate operations.
        /// </summary>
        private readonly ConcurrentBag<DriverOperation> _operations = new ConcurrentBag<DriverOperation>();

        /// <summary>
        /// One AudioInstallation instance, reused by every InstallInfOperation this object creates.
        /// </summary>
        private readonly AudioInstallation _audioInstallationOnly = new AudioInstallation();
        public DriverOperationType DriverOperationType => DriverOperationType.Installation;

        private ICollection<DriverDataBundle>? _driverData;

        public IEnumerable<DriverOperation> GetOrderedOperations(ICollection<DriverDataBundle> driverData)
        {
            try
            {
                // A single non-media bundle rejects the whole input, so the caller gets an empty
                // list rather than a partial one.
                if (driverData.Any(d => d.InfFile is not MediaInfFile))
                {
                    throw new InvalidOperationException(
                        $"Some of drivers are not type of \"{nameof(MediaInfFile)}\". Definition = \"{nameof(AudioInstallOperationDefiner)}\".");
                }

                // Stored before Setup because AudioDriverDataBundles reads this field rather than
                // taking a parameter.
                _driverData = driverData;
                _operations.Clear();
                Setup();

                // OrderBy is deferred, so the bag is read only when the caller enumerates the
                // result. A later call clears and refills the same bag.
                return _operations.OrderBy(operation => operation.ExecutionOrder);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while getting audio driver install operations.");
            }

            return new List<DriverOperation>();
        }

        /// <summary>
        /// Example: three media bundles with IsIntelAudioDriver true, false, true give two bundles.
        /// Non-media bundles never reach here because GetOrderedOperations rejects them first.
        /// </summary>
        private IEnumerable<DriverDataBundle>? AudioDriverDataBundles => _driverData?.Where(d => d.InfFile is MediaInfFile {IsIntelAudioDriver: true});

        private void Setup()
        {
            // The operation is added even when no bundle matches, in which case it receives an
            // empty list.
            _operations.Add(new InstallInfOperation(AudioDriverDataBundles?.ToList(), _audioInstallationOnly) {ExecutionOrder = 0});
        }
    }
}
