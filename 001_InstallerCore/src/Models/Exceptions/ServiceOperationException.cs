using System;

namespace Installer.Core.Models.Exceptions
{
    /// <summary>
    /// Carries only a message. No inner exception is kept.
    /// </summary>
    public class ServiceOperationException : Exception
    {
        public ServiceOperationException(string message) : base(message)
        {
        }
    }
}
