/*
 * Combines three rules (version, consent and command-line switches) into one installation decision
 * that is true only when all three agree. The rules run in that order and short-circuit, so a
 * failed version check skips the consent and switch checks.
 */
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker
{
    public class IdcaInstallPossibilityChecker : IIdcaInstallPossibilityChecker
    {
        private readonly Checkers.IIdcaInstallDependingOnCmdSwitchesDefiner _dependingOnCmdSwitchesDefiner;
        private readonly Checkers.IIdcaInstallDependingOnConsentApprovalDefiner _dependingOnConsentApprovalDefiner;
        private readonly Checkers.IIdcaInstallDependingOnVersionDefiner _dependingOnVersionDefiner;

        public IdcaInstallPossibilityChecker(Checkers.IIdcaInstallDependingOnCmdSwitchesDefiner dependingOnCmdSwitchesDefiner,
                                             Checkers.IIdcaInstallDependingOnConsentApprovalDefiner dependingOnConsentApprovalDefiner,
                                             Checkers.IIdcaInstallDependingOnVersionDefiner dependingOnVersionDefiner)
        {
            // The injected rules are not null-checked here; a null rule, once reached, raises an
            // exception inside IsPossible, which is logged and gives false.
            _dependingOnCmdSwitchesDefiner = dependingOnCmdSwitchesDefiner;
            _dependingOnVersionDefiner = dependingOnVersionDefiner;
            _dependingOnConsentApprovalDefiner = dependingOnConsentApprovalDefiner;
        }

        public bool IsPossible(string installerPath)
        {
            try
            {
                // A null path is thrown and caught locally, so it is logged and yields false
                // rather than escaping to the caller.
                if (installerPath == null)
                {
                    throw new ArgumentNullException(nameof(installerPath));
                }

                if (_dependingOnVersionDefiner.IsPossible(installerPath)
                    && _dependingOnConsentApprovalDefiner.IsPossible()
                    &&  _dependingOnCmdSwitchesDefiner.IsPossible())
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking possibility of IDCA installation");
            }

            return false;
        }
    }
}
