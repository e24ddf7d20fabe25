using Installer.Core.Models;
using System.Collections.Generic;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Collectors.DriverCollector
{
    /// <summary>
    /// IntelInfFiles covers both kinds of inf. The display and audio properties are typed subsets,
    /// DisplayInfFile and MediaInfFile, so audio infs are modelled as media infs.
    /// </summary>
    public interface IDriverStoreDriverCollector
    {
        /// <summary>
        ///     Used to collect collection of inf files that are available in driver store - supported by Intel (any, both audio
        ///     and display)
        /// </summary>
        public AsyncLazy<ICollection<IInfFile>> IntelInfFiles { get; }


        /// <summary>
        ///     Used to collect collection of display inf files that are available in driver store - supported by Intel
        /// </summary>
        public AsyncLazy<ICollection<DisplayInfFile>> IntelDisplayInfFiles { get; }

        /// <summary>
        ///     Used to collect collection of audio inf files that are available in driver store - supported by Intel
        /// </summary>
        public AsyncLazy<ICollection<MediaInfFile>> IntelAudioInfFiles { get; }
    }
}
