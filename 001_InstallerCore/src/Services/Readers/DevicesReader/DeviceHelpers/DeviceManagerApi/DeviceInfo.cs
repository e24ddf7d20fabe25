using System;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi
{
    /// <summary>
    /// One present device: its device information set and its entry in that set.
    /// </summary>
    public class DeviceInfo
    {
        public DeviceInfo(IntPtr deviceInfoSet, SP_DEVINFO_DATA deviceInfoData)
        {
            DeviceInfoSet = deviceInfoSet;
            DeviceInfoData = deviceInfoData;
        }

        public IntPtr DeviceInfoSet { get; }

        public SP_DEVINFO_DATA DeviceInfoData { get; }

        public Guid ClassGuid => DeviceInfoData.ClassGuid;
    }
}
