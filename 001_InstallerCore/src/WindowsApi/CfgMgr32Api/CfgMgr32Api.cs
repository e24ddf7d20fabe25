using System.Runtime.InteropServices;

namespace Installer.Core.WindowsApi.CfgMgr32Api
{
    public static class CfgMgr32Api
    {
        private const uint CrSuccess = 0;
        private const uint CmLocateDevNodeNormal = 0;
        private const uint CmReenumerateSynchronous = 1;

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)]
        private static extern uint CM_Locate_DevNodeW(out uint devInst, string deviceId, uint flags);

        [DllImport("cfgmgr32.dll")]
        private static extern uint CM_Reenumerate_DevNode(uint devInst, uint flags);

        /// <summary>
        /// Re-enumerates the whole device tree from its root and returns once that is done, as
        /// "Scan for hardware changes" does.
        /// </summary>
        public static bool ScanForHardwareChanges()
        {
            return CM_Locate_DevNodeW(out var rootDevInst, null, CmLocateDevNodeNormal) == CrSuccess &&
                   CM_Reenumerate_DevNode(rootDevInst, CmReenumerateSynchronous) == CrSuccess;
        }
    }
}
