/*
 * Base for typed registry values: it fixes a required name at construction and leaves rendering
 * the value as text to each subtype.
 */
using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry
{
    public abstract class RegistryEntry
    {
        protected RegistryEntry(string entryName)
        {
            // Null and empty names both throw ArgumentNullException.
            if (string.IsNullOrEmpty(entryName))
            {
                throw new ArgumentNullException(nameof(entryName));
            }

            this.EntryName = entryName;
        }

        public string EntryName { get; }

        public abstract string GetValueAsString();
    }
}
