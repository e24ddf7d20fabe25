using System;
using System.Runtime.InteropServices;

namespace Installer.Core.WindowsApi.SetupApi
{
    /// <summary>
    /// One device of a device information set, as SetupAPI fills it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SP_DEVINFO_DATA
    {
        public uint cbSize;
        public Guid ClassGuid;
        public uint DevInst;
        public IntPtr Reserved;
    }
}
