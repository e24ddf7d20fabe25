/*
 * Filter that DisplayClassSelector applies when the parsed switches set IntegratedDriverOnly. It
 * keeps display INFs whose DchPurpose is Integrated, in their original order.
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
    /// --integrated: only DCH drivers for integrated graphics.
    /// </summary>
    public class IntegratedDriverSelector : ICustomSelector
    {
        private readonly IArgsParserService _argsParserService;

        public IntegratedDriverSelector(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        /// <summary>
        /// Read each time it is checked, so it reflects the parsed switches at that moment.
        /// </summary>
        public bool ConditionToRunSelector => _argsParserService.ParsedSwitches.IntegratedDriverOnly;

        /// <summary>
        /// If DiscreteDriverOnly is also set, the two filters chain and leave no INF, since each
        /// INF has one DchPurpose.
        /// </summary>
        public IEnumerable<DisplayInfFile> Select(IEnumerable<DisplayInfFile> infFiles) => infFiles.Where(inf => inf.DchPurpose == GfxDchInfFilePurpose.Integrated);
    }
}
