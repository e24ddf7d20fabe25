/*
 * Shared base for file and folder operations. It requires a destination path, turns IgnoreErrors
 * into StopOnErrors, which decides between FatalFailure and FailureButContinue, and keeps the
 * reboot type at NoReboot.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem
{
    using System;
    using Installer.Core.Models.Enums;

    public abstract class FileSystemOperation : DriverOperation
    {
        public bool IgnoreErrors { get; set; }

        protected bool StopOnErrors => !this.IgnoreErrors;

        protected string DestinationPath { get; }

        protected RebootType RebootType => RebootType.NoReboot;

        protected FileSystemOperation(string destinationPath)
        {
            // A null path fails at construction, so derived operations can use DestinationPath
            // without checking it.
            this.DestinationPath = destinationPath ?? throw new ArgumentNullException(nameof(destinationPath));
        }
    }
}
