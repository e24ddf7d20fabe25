/*
 * Media class driver store selector. It supplies DriverStoreInfSelectorBase with the audio INF
 * files from IntelAudioInfFiles, with T as MediaInfFile, so the base's in-use lookup and
 * unused-driver search cover audio drivers only.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Services.Collectors.DriverCollector;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.DriverInUseChecker;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors
{
    public class MediaDriverStoreInfSelector : DriverStoreInfSelectorBase<MediaInfFile>, IMediaDriverStoreInfSelector
    {
        private readonly IDriverStoreDriverCollector _driverStoreDriverCollector;

        public MediaDriverStoreInfSelector(IDriverStoreDriverCollector driverStoreDriverCollector,
            ICompatibilityValidationManager compatibilityValidationManager, IDriverInUseChecker driverInUseChecker)
            : base(compatibilityValidationManager, driverInUseChecker)
        {
            _driverStoreDriverCollector = driverStoreDriverCollector ?? throw new ArgumentNullException(nameof(driverStoreDriverCollector));
        }

        /// <summary>
        /// Awaits the collector's list and returns it as the task type the base expects; an
        /// exception from the collector reaches the base's catch blocks.
        /// </summary>
        protected override async Task<ICollection<MediaInfFile>> GetIntelInfFilesAsync() => await _driverStoreDriverCollector.IntelAudioInfFiles;
    }
}
