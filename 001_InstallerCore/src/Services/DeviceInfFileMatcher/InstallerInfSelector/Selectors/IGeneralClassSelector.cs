using System.Collections.Generic;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors
{
    /// <summary>
    /// Has no TargetDeviceType, so unlike IClassSelector it is not bound to one device type.
    /// </summary>
    public interface IGeneralClassSelector
    {
        /// <summary>
        ///     Collects inf files that support provided device - members of a family/product that are eligible device
        /// </summary>
        public ICollection<IInfFile> GetMatchingInfFilesForDevice(IDevice device, IEnumerable<IInfFile> availableInfFiles);
    }
}
