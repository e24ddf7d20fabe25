/*
 * Holds a named registry value as text, given directly (empty by default) or taken from a Version,
 * and returns that text unchanged as its string form.
 */
using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry
{
    public class StringRegistryEntry : RegistryEntry
    {
        public StringRegistryEntry(string entryName, string entryValue = "")
            : base(entryName)
        {
            this.EntryValue = entryValue;
        }

        public StringRegistryEntry(string entryName, Version entryValue)
            : base(entryName)
        {
            if (entryValue == null)
            {
                this.EntryValue = string.Empty;
                return;
            }

            this.EntryValue = entryValue.ToString();
        }

        public string EntryValue { get; }

        public override string GetValueAsString()
        {
            return this.EntryValue;
        }
    }
}
