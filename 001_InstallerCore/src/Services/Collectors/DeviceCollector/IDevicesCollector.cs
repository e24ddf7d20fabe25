using Installer.Core.Models;
using System.Collections.Generic;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    /// <summary>
    /// The three sets can overlap, because graphics devices appear in both IntelGfxAndOtherDevices
    /// and GfxAndOtherDevices. Combining them therefore needs care with duplicates.
    /// </summary>
    public interface IDevicesCollector
    {
        /// <summary>
        ///     Used to collect devices that use Intel-based graphics - both from integrated and discrete
        ///     graphics (GPU) families, that are currently connected to the machine
        /// </summary>
        public AsyncLazy<ICollection<IDevice>> IntelGfxAndOtherDevices { get; }

        /// <summary>
        ///     Used to collect devices that use Intel-based audio - being able to collect these from Intel-provided or Intel-based
        ///     driver manufacturers.
        /// </summary>
        public AsyncLazy<ICollection<IDevice>> IntelAudioAndOtherDevices { get; }

        /// <summary>
        ///     Used to collect devices that use Intel-based graphics - both from integrated and discrete graphics families,
        ///     as well as audio devices that manufacturer is configured to be supported by installer
        /// </summary>
        public AsyncLazy<ICollection<IDevice>> GfxAndOtherDevices { get; }
    }
}
