/*
 * Fills a behaviour bundle with the drivers to install and the drivers to uninstall for its
 * devices before the behaviour runs. CollectAsync stores the bundle's device list in a field and
 * stores the driver selector chosen for its operation type in another field. It reports a status,
 * then runs the install search and the uninstall search side by side and writes both lists back
 * onto the bundle. Both searches read those two fields, so the fields must be set before the tasks
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector.Selectors;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers
{
    public class FinalDriverCollector : IFinalDriverCollector, IGeneralPreOperation
    {
        private readonly IInstallationStatusInformer _installationStatusInformer;
        private readonly IBehaviourDriverSelector _behaviourDriverSelector;
        /// <summary>
        /// Replaced on each CollectAsync call from the operation type bundle; when it is null, both
        /// searches return empty lists instead of failing.
        /// </summary>
        private IDriverSelector _driverSelector;
        private ICollection<DeviceDataBundle> _devicesData = new List<DeviceDataBundle>();

        public FinalDriverCollector(
            IInstallationStatusInformer installationStatusInformer,
            IBehaviourDriverSelector behaviourDriverSelector)
        {
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
            _behaviourDriverSelector = behaviourDriverSelector ?? throw new ArgumentNullException(nameof(behaviourDriverSelector));
        }

        public async Task CollectAsync(BehaviourDataBundle behaviourDataBundle)
        {
            if (behaviourDataBundle == null)
                throw new ArgumentNullException(nameof(behaviourDataBundle));

            // Any failure, including one from either search, is logged and not rethrown, so the
            // bundle's driver lists may stay as they were and the caller sees no exception.
            try
            {
                _devicesData = behaviourDataBundle.OperationDeviceBundle;
                _driverSelector = _behaviourDriverSelector.GetDriverSelector(behaviourDataBundle.OperationTypeBundle);

                _installationStatusInformer.NotifyObservers(InstallationStatus.CollectingInfoAboutDrivers);

                var collectionTasks = new [] { CollectDriversToInstallAsync(), CollectDriversToUninstallAsync() };
                // WhenAll keeps the input order, so index 0 is the install list and index 1 is the
                // uninstall list.
                var driverResults = await Task.WhenAll(collectionTasks).ConfigureAwait(false);

                behaviourDataBundle.DriversToInstall = driverResults[0]; 
                behaviourDataBundle.DriversToUninstall = driverResults[1];
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Lets the collector run as a general pre-operation, with the same behaviour as
        /// CollectAsync.
        /// </summary>
        public Task ExecutePreOperation(BehaviourDataBundle behaviourDataBundle)
            => CollectAsync(behaviourDataBundle);

        private Task<List<DriverDataBundle>> CollectDriversToInstallAsync()
        {
            return Task.Run(() =>
            {
                // The search result, or an empty bag when the selector returns null, is copied
                // into a new list.
                return _driverSelector == null ? new List<DriverDataBundle>() : 
                    (_driverSelector?.SearchDriversToInstall(_devicesData) ?? new System.Collections.Concurrent.ConcurrentBag<DriverDataBundle>()).ToList();
            });
        }

        private Task<List<DriverDataBundle>> CollectDriversToUninstallAsync()
        {
            return Task.Run(async () =>
            {
                return _driverSelector == null ? new List<DriverDataBundle>() :
                    (await _driverSelector.SearchDriversToUninstallAsync(_devicesData)).ToList();
            });
        }
    }
}
