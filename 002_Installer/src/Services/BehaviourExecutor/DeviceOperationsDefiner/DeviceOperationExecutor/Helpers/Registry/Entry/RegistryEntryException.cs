/*
 * Exception for registry entry failures; besides the standard constructors, a two-string overload
 * formats the entry name and details, e.g. ("Foo", "bad") gives "Registry entry exception for the
 * 'Foo' entry. Details: bad.".
 */
using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry
{
    public class RegistryEntryException : Exception
    { 
        public RegistryEntryException() 
        { 
        }

        public RegistryEntryException(string message) 
            : base(message) 
        {
        }

        public RegistryEntryException(string message, Exception innerException) 
            : base(message, innerException) 
        { 
        }

        public RegistryEntryException(string registryEntryName, string details)
            : base($"Registry entry exception for the '{registryEntryName}' entry. Details: {details}.")
        {
        }
    }
}
