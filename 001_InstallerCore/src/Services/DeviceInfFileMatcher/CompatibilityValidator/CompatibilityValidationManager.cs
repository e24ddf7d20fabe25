/*
 * Decides whether an INF supports a device by looking for a Models entry for it. The OS validator
 * supplies the sections that fit the system, and the identifier validator searches them one by one
 * in priority order; the first entry found is the match. Support means only that a match exists.
 * SelectInfsThatSupportDevice applies that test to a list of INFs of one type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator
{
    public class CompatibilityValidationManager : ICompatibilityValidationManager
    {
        private readonly IOperatingSystemInfValidator _operatingSystemInfValidator;
        private readonly IIdentifierInfValidator _identifierInfValidator;

        public CompatibilityValidationManager(IOperatingSystemInfValidator operatingSystemInfValidator, IIdentifierInfValidator identifierInfValidator)
        {
            _operatingSystemInfValidator = operatingSystemInfValidator ?? throw new ArgumentNullException(nameof(operatingSystemInfValidator));
            _identifierInfValidator = identifierInfValidator ?? throw new ArgumentNullException(nameof(identifierInfValidator));
        }

        public ICollection<T> SelectInfsThatSupportDevice<T>(IDevice device, IEnumerable<IInfFile> searchableList) where T : IInfFile
        {
            // OfType drops INFs not of type T before any test, so a mixed list keeps only entries
            // of the requested kind; input order is kept.
            return searchableList.OfType<T>().Where(inf => IsDeviceSupportedByInf(device, inf)).ToList();
        }

        /// <summary>
        /// The sections that fit the running system are searched from the most specific
        /// decoration down: an architecture first, then the highest OS version and build.
        /// </summary>
        public ModelsEntry MatchingModelsEntryForDevice(IDevice device, IInfFile infFile)
        {
            // When no section fits, the OS validator returns null, and ?. makes the result null
            // too. Sorting by a bool descending puts sections with an architecture first; null
            // versions sort below any number. Example: an amd64 section for 10.0.19041 is searched
            // before an undecorated one for 10.0.22000. Select is lazy, so sections after the
            // first hit are never searched.
            return _operatingSystemInfValidator.GetModelsSectionsSupportingOs(infFile)?
                .OrderByDescending(section => section.Architecture != null)
                .ThenByDescending(section => section.OsMajorVersion)
                .ThenByDescending(section => section.OsMinorVersion)
                .ThenByDescending(section => section.BuildNumber)
                .Select(section => _identifierInfValidator.EstimateModelsEntryForDevice(device, section))
                .FirstOrDefault(entry => entry != null);
        }

        /// <summary>
        /// Runs the full section search and keeps only whether an entry was found.
        /// </summary>
        public bool IsDeviceSupportedByInf(IDevice device, IInfFile infFile) => MatchingModelsEntryForDevice(device, infFile) != null;
    }
}
