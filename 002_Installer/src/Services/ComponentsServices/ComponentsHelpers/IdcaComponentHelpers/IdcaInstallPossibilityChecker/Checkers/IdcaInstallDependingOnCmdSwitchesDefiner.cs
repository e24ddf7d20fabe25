/*
 * Allows installation only when none of the no-extras, silent or silent-fresh command-line
 * switches is set, reading them from the parsed arguments on each call.
 */
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers
{
    public class IdcaInstallDependingOnCmdSwitchesDefiner : IIdcaInstallDependingOnCmdSwitchesDefiner
    {
        private readonly IArgsParserService _argsParserService;

        public IdcaInstallDependingOnCmdSwitchesDefiner(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        public bool IsPossible()
        {
            try
            {
                // Evaluation short-circuits left to right, so with NoExtras set the silent flags
                // are never read. Any exception, such as from absent parsed switches, is logged
                // and treated as not possible.
                return !IsNoExtrasModeEnabled() && !IsSilentModeEnabled() && !IsSilentFreshInstallEnabled();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking if IDCA installation is possible depending on command line switches");
            }

            return false;
        }

        private bool IsNoExtrasModeEnabled()
        {
            return _argsParserService.ParsedSwitches.NoExtras;
        }

        private bool IsSilentModeEnabled()
        {
            return _argsParserService.ParsedSwitches.SilentMode;
        }

        private bool IsSilentFreshInstallEnabled()
        {
            return _argsParserService.ParsedSwitches.SilentFreshMode;
        }
    }
}
