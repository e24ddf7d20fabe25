/*
 * Fallback selector for devices without a type-specific selector. It drops extension, system and
 * software component INF files, asks the compatibility manager which of the rest support the
 * device, and orders the result newest version first. Failures are logged and give an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors
{
    /// <summary>
    /// Provide method to find compatible INFs for any device from any of those catalog: System32, DriverStore, Installer.
    /// </summary>
    public class GeneralClassSelector : IGeneralClassSelector
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;

        /// <summary>
        /// IoC container constructor.
        /// </summary>
        public GeneralClassSelector(ICompatibilityValidationManager compatibilityValidationManager)
        {
            _compatibilityValidationManager = compatibilityValidationManager ?? throw new ArgumentNullException(nameof(compatibilityValidationManager));
        }

        /// <summary>
        /// Get matching compatible INF files to device in general.
        /// </summary>
        public ICollection<IInfFile> GetMatchingInfFilesForDevice(IDevice device, IEnumerable<IInfFile> availableInfFiles)
        {
            try
            {
                // Three INF kinds are removed by runtime type, not just software component files,
                // so only plain INF files reach the compatibility check.
                IEnumerable<IInfFile> infFilesListWithoutSoftwareComponentFiles = availableInfFiles
                    .Where(i => !(i is ExtensionInfFile) && !(i is SystemInfFile) && !(i is SoftwareComponentInfFile));

                // The generic argument is IInfFile, so every file left after the filter can be
                // returned by the manager.
                return SortInfFiles(_compatibilityValidationManager.SelectInfsThatSupportDevice<IInfFile>(device, infFilesListWithoutSoftwareComponentFiles)).ToList();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while finalizing collection of the available INF files for graphics device: " +
                                            $"{device?.DisplayName ?? "NULL"}.");
            }

            return new List<IInfFile>();
        }

        private static IEnumerable<IInfFile> SortInfFiles(IEnumerable<IInfFile> infFiles)
        {
            // Orders by Version descending, then by file name without extension descending as a
            // tie-breaker; with equal versions, "gfx2.inf" comes before "gfx1.inf". Callers that
            // take the first element therefore get the newest file.
            return infFiles
                .OrderByDescending(inf => inf.Version)
                .ThenByDescending(inf => Path.GetFileNameWithoutExtension(inf.InfFilePath))
                .Where(inf => inf is not null)
                .ToList();
        }
    }
}
