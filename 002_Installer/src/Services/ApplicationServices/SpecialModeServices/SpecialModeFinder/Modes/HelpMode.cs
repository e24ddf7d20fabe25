/*
 * Prints the command-line help through the args parser when the help switch is set, without UI,
 * and reports SUCCESS.
 */
#nullable enable
#pragma warning disable S1200
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes
{
    public sealed class HelpMode : IMode
    {
        private readonly IArgsParserService _argsParserService;

        public HelpMode(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService;
        }

        public bool MustBeExecuted => _argsParserService.ParsedSwitches.Help;
        public bool NeedsUI => false;
        public bool AfterExecutionNeedsClosing => true;
        public string LogOnStartMessage => "Help mode has been started.";
        public string LogOnSuccessMessage => "Help mode has been successfully completed.";
        public string LogOnFailureMessage => "Help mode failed.";

        public Task<WinExitCodes> ExecuteModeAsync()
        {
            // DisplayHelp runs on a thread-pool task and the result is always SUCCESS; an
            // exception from DisplayHelp shows up as a faulted task rather than as an exit code.
            return Task.Run(() =>
                            {
                                _argsParserService.DisplayHelp();
                                return WinExitCodes.SUCCESS;
                            });
        }
    }
}
#pragma warning restore S1200
