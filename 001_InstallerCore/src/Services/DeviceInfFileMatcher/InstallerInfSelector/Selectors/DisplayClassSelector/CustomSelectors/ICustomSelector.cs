using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using System.Collections.Generic;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors {
    /// <summary>
    ///     Responsible for filtering inf files collection to remove unwanted entries
    /// </summary>
    public interface ICustomSelector
    {
        /// <summary>
        ///     Describes the condition that needs to be met in order to invoke filtering (valid for each instance)
        /// </summary>
        public bool ConditionToRunSelector { get; }

        /// <summary>
        ///     Selects filtered inf files
        /// </summary>
        public IEnumerable<DisplayInfFile> Select(IEnumerable<DisplayInfFile> infFiles);
    }
}
