/*
 * Holds a named registry value as a number meant for DWORD storage, built from an int, a uint, a
 * bool, a Version or nothing at all, and renders it in invariant culture.
 * RegistryDwordValueConverter packs the major, minor and build parts of a Version into that one
 * number.
 */
using System;
using System.Globalization;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry
{
    public class DwordRegistryEntry : RegistryEntry
    {
        /// <summary>
        /// A call with only a name binds here rather than to the bool overload with its default,
        /// and stores 0.
        /// </summary>
        public DwordRegistryEntry(string entryName)
            : base(entryName)
        {
            this.EntryValue = 0;
        }

        public DwordRegistryEntry(string entryName, int entryValue)
            : base(entryName)
        {
            this.EntryValue = entryValue;
        }

        public DwordRegistryEntry(string entryName, uint entryValue)
            : base(entryName)
        {
            this.EntryValue = entryValue;
        }

        public DwordRegistryEntry(string entryName, bool entryValue = false)
            : base(entryName)
        {
            // true is stored as 1 and false as 0.
            this.EntryValue = entryValue ? 1 : 0;
        }

        public DwordRegistryEntry(string entryName, Version entryValue)
           : base(entryName)
        {
            this.EntryValue = RegistryDwordValueConverter.ConvertVersionToDwordValue(entryValue);
        }

        /// <summary>
        /// Kept as long, so every int and uint value fits unchanged, e.g. uint 4294967295 stays
        /// 4294967295.
        /// </summary>
        public long EntryValue { get; }
        
        public override string GetValueAsString()
        {
            return this.EntryValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class RegistryDwordValueConverter
    {
        public static long ConvertVersionToDwordValue(Version version)
        {
            // A null version or 0.0 gives 0. The major version takes the high byte, the minor the
            // next one and the build the low word; a missing build counts as 0.
            if (version == null || version.Equals(new Version()))
            {
                return 0;
            }

            // e.g. Version 2.3.4 gives 2<<24 = 33554432, plus 3<<16 = 196608, plus 4, which is
            // 33751044; Version 1.2 has Build -1, so it gives 16777216 + 131072 = 16908288.
            return ((long)version.Major << 24) + (version.Minor << 16) + Math.Max(version.Build, 0);
        }
    }
}
