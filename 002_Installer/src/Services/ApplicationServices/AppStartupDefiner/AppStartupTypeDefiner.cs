namespace Installer.Services.ApplicationServices.AppStartupDefiner
{
    using System;
    using System.Diagnostics;
    using Core.Extensions;
    using Core.Models.Enums;
    using Core.Services.CommandLineArgsParser;

    /// <summary>
    /// Service to define the installer start up type.
    /// </summary>
    public class AppStartupTypeDefiner : IAppStartupTypeDefiner
    {
        private readonly IArgsParserService _argsParserService;

        /// <summary>
        /// Filled on first read and kept; Undefined is cached too, so the parent process is inspected
        /// at most once.
        /// </summary>
        private StartUpType? _startUpMode;

        public AppStartupTypeDefiner(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        /// <summary>
        /// Gets from which environment installer was launched. A silent run is Quiet whatever
        /// launched it; read it only once the command line is parsed.
        /// </summary>
        public StartUpType? StartUpMode => _startUpMode ??
            (_startUpMode = _argsParserService.ParsedSwitches.SilentMode ? StartUpType.Quiet : ConvertToStartUpModeType(Process.GetCurrentProcess().Parent()?.ProcessName)).Value;

        private static StartUpType ConvertToStartUpModeType(string processName)
        {
            StartUpType startUp;

            // Matches the bare process name case-sensitively; any other launcher, or no parent
            // (null), maps to Undefined.
            switch (processName)
            {
                case "devenv":
                    startUp = StartUpType.DebugVisualStudio;
                    break;

                case "explorer":
                    startUp = StartUpType.WindowsExplorer;
                    break;

                case "cmd":
                    startUp = StartUpType.CommandLinePrompt;
                    break;

                case "powershell":
                    startUp = StartUpType.WindowsPowerShell;
                    break;

                default:
                    startUp = StartUpType.Undefined;
                    break;
            }

            return startUp;
        }
    }
}
