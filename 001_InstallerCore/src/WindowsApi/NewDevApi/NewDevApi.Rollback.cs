using System;
using System.Runtime.InteropServices;
using Installer.Core.Models.Results;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.WindowsApi.NewDevApi
{
    public static partial class NewDevApi
    {
        private const uint RollbackFlagNoUi = 0x1;

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiCreateDeviceInfoList(IntPtr classGuid, IntPtr hwndParent);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiOpenDeviceInfoW(IntPtr deviceInfoSet, string deviceInstanceId, IntPtr hwndParent, uint openFlags, ref SP_DEVINFO_DATA deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        [DllImport("newdev.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DiRollbackDriver(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, IntPtr hwndParent, uint flags, [MarshalAs(UnmanagedType.Bool)] out bool needReboot);

        /// <summary>
        /// Brings back the device's previous driver. The device is opened by its instance path.
        /// </summary>
        public static DriverResult Rollback(IDevice device)
        {
            var deviceInfoSet = SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);
            try
            {
                var deviceInfoData = new SP_DEVINFO_DATA { cbSize = (uint)Marshal.SizeOf<SP_DEVINFO_DATA>() };
                var needReboot = false;
                var succeeded = SetupDiOpenDeviceInfoW(deviceInfoSet, device.DeviceInstancePath, IntPtr.Zero, 0, ref deviceInfoData) &&
                                DiRollbackDriver(deviceInfoSet, ref deviceInfoData, IntPtr.Zero, RollbackFlagNoUi, out needReboot);
                return CreateDriverResult(succeeded, needReboot);
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }
    }
}
