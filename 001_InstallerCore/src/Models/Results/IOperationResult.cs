using Installer.Core.Models.Enums;

namespace Installer.Core.Models.Results
{
    /// <summary>
    ///     Base operation result model - result which type determines whether operation has ended up successfully
    ///     (but possibly required reboot)
    /// </summary>
    public interface IOperationResult
    {
        OperationResult OperationResult { get; set; }
        string ResultLogMessage { get; set; }

        /// <summary>
        /// Reboot is separate from OperationResult, so a Success can still require a reboot.
        /// </summary>
        RebootType Reboot { get; set; }
    }
}
