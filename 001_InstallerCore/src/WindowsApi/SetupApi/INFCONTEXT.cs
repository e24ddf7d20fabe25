using System;
using System.Runtime.InteropServices;

namespace Installer.Core.WindowsApi.SetupApi
{
    /// <summary>
    /// The position of one line of an INF file, as SetupAPI fills it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct INFCONTEXT
    {
        public IntPtr Inf;
        public IntPtr CurrentInf;
        public uint Section;
        public uint Line;
    }
}
