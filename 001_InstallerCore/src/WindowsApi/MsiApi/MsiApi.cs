using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Installer.Core.WindowsApi.MsiApi
{
    /// <summary>
    /// Reads properties of a package file without installing it. Null when the file cannot be
    /// read as a package or lacks the property.
    /// </summary>
    public static class MsiApi
    {
        private const uint ErrorSuccess = 0;
        private const string PropertyQuery = "SELECT `Value` FROM `Property` WHERE `Property` = ?";

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiOpenDatabaseW(string databasePath, IntPtr persist, out uint database);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiDatabaseOpenViewW(uint database, string query, out uint view);

        [DllImport("msi.dll")]
        private static extern uint MsiCreateRecord(uint fieldCount);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiRecordSetStringW(uint record, uint field, string value);

        [DllImport("msi.dll")]
        private static extern uint MsiViewExecute(uint view, uint parameters);

        [DllImport("msi.dll")]
        private static extern uint MsiViewFetch(uint view, out uint record);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiRecordGetStringW(uint record, uint field, StringBuilder value, ref uint valueLength);

        [DllImport("msi.dll")]
        private static extern uint MsiCloseHandle(uint handle);

        /// <summary>
        /// The braced GUID text, e.g. "{12345678-ABCD-...}".
        /// </summary>
        public static string GetUpgradeCode(string msiPath) => GetProperty(msiPath, "UpgradeCode");

        public static string GetVersionInfo(string msiPath) => GetProperty(msiPath, "ProductVersion");

        private static string GetProperty(string msiPath, string propertyName)
        {
            uint database = 0, view = 0, parameters = 0, record = 0;
            try
            {
                // A persist mode of 0 opens the package read-only.
                if (MsiOpenDatabaseW(msiPath, IntPtr.Zero, out database) != ErrorSuccess ||
                    MsiDatabaseOpenViewW(database, PropertyQuery, out view) != ErrorSuccess)
                {
                    return null;
                }

                parameters = MsiCreateRecord(1);
                if (MsiRecordSetStringW(parameters, 1, propertyName) != ErrorSuccess ||
                    MsiViewExecute(view, parameters) != ErrorSuccess ||
                    MsiViewFetch(view, out record) != ErrorSuccess)
                {
                    return null;
                }

                // A null buffer gives the length without the terminating null.
                uint length = 0;
                if (MsiRecordGetStringW(record, 1, null, ref length) != ErrorSuccess)
                {
                    return null;
                }

                var value = new StringBuilder((int)++length);
                return MsiRecordGetStringW(record, 1, value, ref length) == ErrorSuccess ? value.ToString() : null;
            }
            finally
            {
                foreach (var handle in new[] { record, parameters, view, database })
                {
                    if (handle != 0)
                    {
                        MsiCloseHandle(handle);
                    }
                }
            }
        }
    }
}
