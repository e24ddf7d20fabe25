/*
 * Decides from command-line switches whether the component may be shown. It is hidden when the
 * no-extras, silent or silent-fresh switch is set, the same rule
 * IdcaInstallDependingOnCmdSwitchesDefiner applies to installation.
 */
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker.Checkers
{
    public class DependingOnCmdSwitchesChecker : IDependingOnCmdSwitchesChecker
    {
        private readonly IArgsParserService _argsParserService;

        public DependingOnCmdSwitchesChecker(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        public bool IsComponentVisible()
        {
            try
            {
                // Each switch is read from the parser on every call, and evaluation stops at the
                // first switch that is set. An exception is logged and hides the component.
                return !IsNoExtrasModeEnabled() && !IsSilentModeEnabled() && !IsSilentFreshInstallEnabled();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking if IDCA component should be visible depending on command line switches.");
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
