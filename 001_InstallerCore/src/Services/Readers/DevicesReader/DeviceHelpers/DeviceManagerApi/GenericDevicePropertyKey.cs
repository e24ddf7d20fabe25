using System;
using System.Runtime.InteropServices;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi
{
    /// <summary>
    /// A device property key laid out as DEVPROPKEY, so it is passed to SetupAPI as it is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GenericDevicePropertyKey
    {
        public Guid FormatId;
        public uint PropertyId;

        public GenericDevicePropertyKey(string formatId, uint propertyId)
        {
            FormatId = new Guid(formatId);
            PropertyId = propertyId;
        }
    }
}
