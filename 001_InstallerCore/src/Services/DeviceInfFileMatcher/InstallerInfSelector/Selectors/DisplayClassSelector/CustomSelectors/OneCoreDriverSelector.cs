/*
 * Filter that DisplayClassSelector applies when the parsed switches set OneCoreDriverOnly. It
 * keeps every INF for which IsLegacyInfFile is false, whatever its DchPurpose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors
{
    /// <summary>
    /// --onecore: only DCH drivers.
    /// </summary>
    public class OneCoreDriverSelector : ICustomSelector
    {
        private readonly IArgsParserService _argsParserService;

        public OneCoreDriverSelector(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        /// <summary>
        /// Read each time it is checked, so it reflects the parsed switches at that moment.
        /// </summary>
        public bool ConditionToRunSelector => _argsParserService.ParsedSwitches.OneCoreDriverOnly;

        /// <summary>
        /// This is the exact complement of LegacyDriverSelector's test, so it can be combined with
        /// the purpose filters but not with that one.
        /// </summary>
        public IEnumerable<DisplayInfFile> Select(IEnumerable<DisplayInfFile> infFiles) => infFiles.Where(inf => !inf.IsLegacyInfFile());
    }
}
