/*
 * Declares capability markers that operations can implement: reversible on failure, reversible on
 * uninstall, reversible with backup removal, and verifiable. The backup variant extends the
 * on-failure contract, and only the on-uninstall variant adds the DisallowToRunAsReverse flag.
 */
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes
{
    internal interface IReversibleOperationOnFailure
    {
        IList<DriverOperation> GetReverseOperations();
    }

    internal interface IReversibleOperationOnUninstall
    {
        IList<DriverOperation> GetReverseOperations();

        bool DisallowToRunAsReverse { get; }
    }

    internal interface IReversibleOperationWhichCreatesBackup : IReversibleOperationOnFailure
    {
        void RemoveBackups();
    }

    internal interface IVerifiableOperation
    {
        void VerifyOperationResults();
    }
}
