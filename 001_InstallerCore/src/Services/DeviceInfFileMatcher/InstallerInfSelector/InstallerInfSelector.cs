/*
 * Chooses which class selector filters the installer's INF files for a device, dispatching on the
 * device's exact runtime type. It awaits the collector's INF list, then looks for the registered
 * selector whose TargetDeviceType equals device.GetType(). With none, the general selector is
 * used; with more than one, the set-up is treated as an error. Any exception, including a null
 * device, is logged and gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector
{
    /// <summary>
    /// Selects matching INF files for device from Installer directory.
    /// </summary>
    public class InstallerInfSelector : IInstallerInfSelector
    {
        /// <summary>
        /// Type-specific selectors; at most one may target any given device type, or matching for
        /// that type fails.
        /// </summary>
        private readonly IEnumerable<IClassSelector> _classSelectors;
        private readonly IGeneralClassSelector _generalClassSelector;
        private readonly IInstallerDriverCollector _installerDriverCollector;

        /// <summary>
        /// Constructor with IOC container.
        /// </summary>
        /// <param name="classSelectors"></param>
        /// <param name="generalClassSelector"></param>
        /// <param name="installerDriverCollector"></param>
        public InstallerInfSelector(
            IEnumerable<IClassSelector> classSelectors,
            IGeneralClassSelector generalClassSelector,
            IInstallerDriverCollector installerDriverCollector)
        {
            _classSelectors = classSelectors;
            _generalClassSelector = generalClassSelector;
            _installerDriverCollector = installerDriverCollector;
        }

        /// <inheritdoc />
        public async Task<ICollection<IInfFile>> GetMatchingInfFilesForDeviceAsync(IDevice device)
        {
            try
            {
                if (device is null)
                {
                    throw new ArgumentNullException(nameof(device));
                }

                // InstallerInfFiles is an awaitable property, so the INF list is gathered by the
                // collector and only read here.
                ICollection<IInfFile> availableInfFiles = await _installerDriverCollector.InstallerInfFiles;
                // The comparison is exact type equality, so a subclass of MediaDevice would not
                // pick MediaClassSelector, whose target is typeof(MediaDevice), and would fall
                // back to the general selector.
                var infSelectorsForDevice = _classSelectors.Where(s => s.TargetDeviceType == device.GetType()).ToList();

                switch (infSelectorsForDevice.Count)
                {
                    case 0:
                    {
                        // Unknown devices are expected to have no selector of their own, so only
                        // other types log a warning before the fallback.
                        if (!(device is UnknownDevice))
                        {
                            Logger.Warning($"Cannot find class selector for device of type: {device.GetType()}. Using default selector.");
                        }

                        return _generalClassSelector.GetMatchingInfFilesForDevice(device, availableInfFiles);
                    }

                    case > 1:
                    {
                        // The throw is caught below, so the caller sees an empty list and the
                        // ambiguity appears only in the log.
                        throw new InvalidOperationException($"Found more than 1 suitable selector for device of type: {device.GetType()}.");
                    }
                    default:
                    {
                        // Exactly one selector matched at this point.
                        IClassSelector suitableSelector = infSelectorsForDevice.First();
                        return suitableSelector.GetMatchingInfFilesForDevice(device, availableInfFiles);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong getting matching INF files for device.");
            }

            // Reached only after an exception.
            return new List<IInfFile>();
        }
    }
}
