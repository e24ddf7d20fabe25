/*
 * Filter that DisplayClassSelector applies when the parsed switches set UnifiedDriverOnly. It
 * keeps display INFs whose DchPurpose is Unified and drops all others, in their original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors
{
    /// <summary>
    /// --unified: only DCH drivers for both integrated and discrete graphics.
    /// </summary>
    public class UnifiedDriverSelector : ICustomSelector
    {
        private readonly IArgsParserService _argsParserService;

        public UnifiedDriverSelector(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        /// <summary>
        /// Read each time it is checked, so it reflects the parsed switches at that moment.
        /// </summary>
        public bool ConditionToRunSelector => _argsParserService.ParsedSwitches.UnifiedDriverOnly;

        /// <summary>
        /// Combined with the discrete or integrated switch, the chain leaves no INF, since each INF
        /// has a single DchPurpose.
        /// </summary>
        public IEnumerable<DisplayInfFile> Select(IEnumerable<DisplayInfFile> infFiles) => infFiles.Where(inf => inf.DchPurpose == GfxDchInfFilePurpose.Unified);
    }
}
