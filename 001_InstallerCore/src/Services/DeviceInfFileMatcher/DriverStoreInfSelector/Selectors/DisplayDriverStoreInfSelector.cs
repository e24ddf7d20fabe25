/*
 * Display class driver store selector. It supplies DriverStoreInfSelectorBase with the display INF
 * files from the driver store collector's IntelDisplayInfFiles, with T as DisplayInfFile. The
 * in-use lookup and unused-driver search all come from the base.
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
    public class DisplayDriverStoreInfSelector : DriverStoreInfSelectorBase<DisplayInfFile>, IDisplayDriverStoreInfSelector
    {
        private readonly IDriverStoreDriverCollector _driverStoreDriverCollector;

        public DisplayDriverStoreInfSelector(IDriverStoreDriverCollector driverStoreDriverCollector,
            ICompatibilityValidationManager compatibilityValidationManager, IDriverInUseChecker driverInUseChecker)
            : base(compatibilityValidationManager, driverInUseChecker)
        {
            _driverStoreDriverCollector = driverStoreDriverCollector ?? throw new ArgumentNullException(nameof(driverStoreDriverCollector));
        }

        /// <summary>
        /// The base awaits this once per in-use lookup and twice per unused-driver query, once
        /// directly and once through CollectDriverInUseForDeviceAsync.
        /// </summary>
        protected override async Task<ICollection<DisplayInfFile>> GetIntelInfFilesAsync() => await _driverStoreDriverCollector.IntelDisplayInfFiles;
    }
}
