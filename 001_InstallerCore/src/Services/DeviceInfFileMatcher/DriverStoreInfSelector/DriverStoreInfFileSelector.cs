/*
 * Routes driver store queries to the display or media selector by the device's runtime type. For
 * any other device it returns an already completed task holding null or an empty list, so callers
 * can await without checking the type first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector
{
    /// <summary>
    /// Display and media devices have a selector; any other device has no driver store INF.
    /// </summary>
    public class DriverStoreInfFileSelector : IDriverStoreInfFileSelector
    {
        private readonly IDisplayDriverStoreInfSelector _displayDriverStoreInfSelector;
        private readonly IMediaDriverStoreInfSelector _mediaDriverStoreInfSelector;

        public DriverStoreInfFileSelector(IDisplayDriverStoreInfSelector displayDriverStoreInfSelector, IMediaDriverStoreInfSelector mediaDriverStoreInfSelector)
        {
            _displayDriverStoreInfSelector = displayDriverStoreInfSelector ?? throw new ArgumentNullException(nameof(displayDriverStoreInfSelector));
            _mediaDriverStoreInfSelector = mediaDriverStoreInfSelector ?? throw new ArgumentNullException(nameof(mediaDriverStoreInfSelector));
        }

        /// <summary>
        /// ?. yields null when no selector exists, and ?? turns that into a finished task holding
        /// null.
        /// </summary>
        public Task<IInfFile> CollectDriverInUseForDeviceAsync(IDevice device) =>
            GetMatchingDriverStoreSelectorForDevice(device)?.CollectDriverInUseForDeviceAsync(device) ?? Task.FromResult<IInfFile>(null);

        /// <summary>
        /// Same routing as above; an unsupported device gets a new empty list on every call.
        /// </summary>
        public Task<ICollection<IInfFile>> CollectUnusedIntelDriversForDeviceAsync(IDevice device) =>
            GetMatchingDriverStoreSelectorForDevice(device)?.CollectUnusedIntelDriversForDeviceAsync(device)
            ?? Task.FromResult<ICollection<IInfFile>>(new List<IInfFile>());

        /// <summary>
        /// Type patterns also match subclasses of DisplayDevice and MediaDevice. A null result
        /// means the device's class has no driver store handling.
        /// </summary>
        public IDriverStoreInfSelector GetMatchingDriverStoreSelectorForDevice(IDevice device) => device switch
        {
            DisplayDevice => _displayDriverStoreInfSelector,
            MediaDevice => _mediaDriverStoreInfSelector,
            _ => null
        };
    }
}
