/*
 * Holds a named registry value as raw bytes and renders it as hyphen-separated hex pairs, e.g. the
 * bytes 0x01 and 0xAB give "01-AB".
 */
using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry
{
    public class BinaryRegistryEntry : RegistryEntry
    {
        public BinaryRegistryEntry(string entryName, byte[] entryValue)
            : base(entryName)
        {
            this.EntryValue = entryValue;
        }

        public byte[] EntryValue { get; }

        public override string GetValueAsString()
        {
            // A null array makes BitConverter.ToString throw ArgumentNullException.
            return BitConverter.ToString(this.EntryValue);
        }
    }
}
