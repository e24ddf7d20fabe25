using Installer.Core.Models.Enums;

namespace Installer.Core.Models.Results
{
    /// <summary>
    /// A settable holder for an operation's outcome, its log text and the reboot it needs.
    /// </summary>
    public class GeneralResult : IOperationResult
    {
        public OperationResult OperationResult { get; set; }

        public string ResultLogMessage { get; set; }

        public RebootType Reboot { get; set; }
    }
}
