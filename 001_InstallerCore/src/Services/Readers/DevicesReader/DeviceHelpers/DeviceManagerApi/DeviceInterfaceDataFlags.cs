/*
 * Device interface state bits; members combine with bitwise OR, so Active | Removed equals 5.
 */
using System;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi
{
    [Flags]
    public enum DeviceInterfaceDataFlags
    {
        Active = 0x1,
        Default = 0x2,
        Removed = 0x4
    }
}
