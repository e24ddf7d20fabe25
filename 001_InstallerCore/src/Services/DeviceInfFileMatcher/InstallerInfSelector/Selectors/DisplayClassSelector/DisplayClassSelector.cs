/*
 * Picks installer INF files for a display device in three steps. The compatibility manager keeps
 * the DisplayInfFile entries that have a Models entry for the device, each custom selector whose
 * switch is on narrows that list, and the remainder is sorted newest first. Any failure is logged
 * and gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector
{
    /// <summary>
    /// Finds the installer INFs for Display class devices, narrowed by the driver-type switches
    /// given on the command line.
    /// </summary>
    public class DisplayClassSelector : IClassSelector
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;
        /// <summary>
        /// Every registered custom selector is held here, and each one decides for itself whether
        /// to run through ConditionToRunSelector.
        /// </summary>
        private readonly IEnumerable<ICustomSelector> _customSelectors;

        public DisplayClassSelector(ICompatibilityValidationManager compatibilityValidationManager, IEnumerable<ICustomSelector> customSelectors)
        {
            _compatibilityValidationManager = compatibilityValidationManager ?? throw new ArgumentNullException(nameof(compatibilityValidationManager));
            _customSelectors = customSelectors ?? throw new ArgumentNullException(nameof(customSelectors));
        }

        public Type TargetDeviceType => typeof(DisplayDevice);

        public ICollection<IInfFile> GetMatchingInfFilesForDevice(IDevice device, IEnumerable<IInfFile> availableInfFiles)
        {
            try
            {
                IEnumerable<DisplayInfFile> infFiles = _compatibilityValidationManager.SelectInfsThatSupportDevice<DisplayInfFile>(device, availableInfFiles);
                // Each active selector filters the previous one's output, so switches combine as
                // AND. Example: with LegacyDriverOnly and OneCoreDriverOnly both set, nothing
                // remains. Since the shown selectors only filter, their order does not change the
                // result.
                foreach (var customSelector in _customSelectors.Where(s => s.ConditionToRunSelector))
                {
                    infFiles = customSelector.Select(infFiles);
                }

                // Highest Version comes first. Ties fall to the file name without extension in
                // descending order, so at equal versions b.inf comes before a.inf. The deferred
                // filters run here, so their exceptions also land in the catch.
                return infFiles
                    .OrderByDescending(inf => inf.Version)
                    .ThenByDescending(inf => Path.GetFileNameWithoutExtension(inf.InfFilePath))
                    .Cast<IInfFile>()
                    .ToList();
            }
            catch (Exception exception)
            {
                // The device may be null here, hence the null-conditional access.
                Logger.Exception(exception, $"Something went wrong while finalizing collection of the available INF files for display device: " +
                                            $"{device?.DisplayName ?? "NULL"}.");
            }

            // Reached only after an exception, since the try returns on success.
            return new List<IInfFile>();
        }
    }
}
