using System.Collections.Generic;
using Installer.Core.Services.LoggingServices;

namespace Installer.Models.InstallationStages
{
    public class InstallationInProgressModel
    {
        /// <summary>
        /// The log lines shown in the details list; messages are added as they arrive.
        /// </summary>
        public ICollection<LoggerMessage> InstallationDetails { get; set; } = new List<LoggerMessage>();

        /// <summary>
        /// Cancel is offered from the start; only cancelling hides it.
        /// </summary>
        public bool IsInstallationCancelButtonVisible { get; set; } = true;

        public int CurrentProgressValue { get; set; }

        /// <summary>
        /// No step reports a percentage, so the bar runs without one.
        /// </summary>
        public bool IsIndeterminate { get; set; } = true;

        public bool AreInstallationDetailsDisplayed { get; set; }

        public string CurrentInstallationStatusMessage { get; set; }
    }
}
