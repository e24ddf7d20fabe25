using System;
using System.Collections.Generic;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors
{
    /// <summary>
    /// TargetDeviceType lets a dispatcher pick the selector whose device type matches.
    /// IGeneralClassSelector has the same method without this property.
    /// </summary>
    public interface IClassSelector
    {
        /// <summary>
        ///     Defines the type of device that is eligible for class selection
        /// </summary>
        public Type TargetDeviceType { get; }
        
        /// <summary>
        ///     Collects inf files that support provided device - members of a family/product that are eligible device
        /// </summary>
        public ICollection<IInfFile> GetMatchingInfFilesForDevice(IDevice device, IEnumerable<IInfFile> availableInfFiles);
    }
}
