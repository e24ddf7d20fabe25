/*
 * Type-specific selector for MediaDevice instances. It asks the compatibility manager for the
 * MediaInfFile entries that support the device, sorts them newest version first and returns them
 * typed as IInfFile. Unlike the general selector it applies no filter of its own before the
 * compatibility check. Failures are logged and give an empty list.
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
    /// Provide method to find compatible INFs for Media class devices from those catalogs: System32, DriverStore, Installer.
    /// </summary>
    public class MediaClassSelector : IClassSelector
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;

        /// <summary>
        /// IoC container constructor.
        /// </summary>
        public MediaClassSelector(ICompatibilityValidationManager compatibilityValidationManager)
        {
            _compatibilityValidationManager = compatibilityValidationManager ?? throw new ArgumentNullException(nameof(compatibilityValidationManager));
        }

        /// <inheritdoc />
        public Type TargetDeviceType => typeof(MediaDevice);

        /// <summary>
        /// Get matching compatible INF files to device in category Media.
        /// </summary>
        public ICollection<IInfFile> GetMatchingInfFilesForDevice(IDevice device, IEnumerable<IInfFile> availableInfFiles)
        {
            try
            {
                // The manager's results are typed MediaInfFile; Cast turns them back into IInfFile
                // to fit the shared return type.
                return SortInfFiles(_compatibilityValidationManager.SelectInfsThatSupportDevice<MediaInfFile>(device, availableInfFiles)).Cast<IInfFile>().ToList();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while finalizing collection of the available INF files for media device: " +
                                            $"{device?.DisplayName ?? "NULL"}.");
            }

            // Reached only after an exception.
            return new List<IInfFile>();
        }

        private static IEnumerable<MediaInfFile> SortInfFiles(IEnumerable<MediaInfFile> infFiles)
        {
            // Nulls are removed before sorting, so the Version and InfFilePath keys never see
            // null; versions 2.0 and 1.5 come out as 2.0 first, and equal versions are ordered by
            // file name descending.
            return infFiles
                .Where(inf => inf is not null)
                .OrderByDescending(inf => inf.Version)
                .ThenByDescending(inf => Path.GetFileNameWithoutExtension(inf.InfFilePath))
                .ToList();
        }
    }
}
