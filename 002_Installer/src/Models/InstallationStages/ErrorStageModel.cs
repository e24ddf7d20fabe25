using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.Models.InstallationStages
{
    public class ErrorStageModel
    {
        public string Header { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Keys are button captions; values are the commands those buttons run. Empty until a
        /// screen is loaded, because the view binds it first.
        /// </summary>
        public Dictionary<string, ICommand> Buttons { get; set; } = new Dictionary<string, ICommand>();

        public int ExitCode { get; set; }
    }
}
