namespace Installer.Core.Models.Enums
{
    /// <summary>
    ///     Operation result is a guide that helps to understand whether the process has execute successfully,
    ///     whether the failure is catastrophic or whether the application still can continue operation being cautious on
    ///     potential doubtfulness
    /// </summary>
    public enum OperationResult
    {
        /// <summary>
        /// Values run 0 to 2 from Success to FatalFailure. Success is the default.
        /// </summary>
        Success,
        FailureButContinue,
        FatalFailure,
        Canceled
    }
}
