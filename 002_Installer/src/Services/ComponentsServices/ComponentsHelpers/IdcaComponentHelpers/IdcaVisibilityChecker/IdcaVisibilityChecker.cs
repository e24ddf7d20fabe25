/*
 * Decides whether the IDCA component is shown: it is visible only when both the
 * command-line-switch checker and the version checker agree.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker.Checkers;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker
{
    public class IdcaVisibilityChecker : IIdcaVisibilityChecker
    {
        private readonly IDependingOnCmdSwitchesChecker _dependingOnCmdSwitchesChecker;
        private readonly IDependingOnVersionChecker _dependingOnVersionChecker;

        public IdcaVisibilityChecker(IDependingOnCmdSwitchesChecker dependingOnCmdSwitchesChecker, IDependingOnVersionChecker dependingOnVersionChecker)
        {
            _dependingOnCmdSwitchesChecker = dependingOnCmdSwitchesChecker;
            _dependingOnVersionChecker = dependingOnVersionChecker;
        }

        public bool IsIdcaComponentVisible(string installerPath)
        {
            try
            {
                // The && short-circuits, so the version check against installerPath runs only
                // after the switch check has passed.
                if (_dependingOnCmdSwitchesChecker.IsComponentVisible() && _dependingOnVersionChecker.IsComponentVisible(installerPath))
                {
                    return true;
                };
            }
            catch (Exception ex)
            {
                // An exception from either checker is logged here, and the component is then
                // treated as hidden.
                Logger.Exception(ex, "Something went wrong while determining visibility of the IDCA component.");
            }
            return false;
        }
    }
}
