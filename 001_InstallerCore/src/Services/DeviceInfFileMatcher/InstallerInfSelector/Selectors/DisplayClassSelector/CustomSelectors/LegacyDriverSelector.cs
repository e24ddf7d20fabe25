/*
 * Filter that DisplayClassSelector applies when the parsed switches set LegacyDriverOnly. It keeps
 * the INFs for which IsLegacyInfFile returns true, in their original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors
{
    /// <summary>
    /// --legacy: only drivers of the legacy design.
    /// </summary>
    public class LegacyDriverSelector : ICustomSelector
    {
        private readonly IArgsParserService _argsParserService;

        public LegacyDriverSelector(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        /// <summary>
        /// Read each time it is checked, so it reflects the parsed switches at that moment.
        /// </summary>
        public bool ConditionToRunSelector => _argsParserService.ParsedSwitches.LegacyDriverOnly;

        /// <summary>
        /// If OneCoreDriverOnly is also set, the two filters chain and leave no INF, since one
        /// keeps the exact complement of the other.
        /// </summary>
        public IEnumerable<DisplayInfFile> Select(IEnumerable<DisplayInfFile> infFiles) => infFiles.Where(inf => inf.IsLegacyInfFile());
    }
}
