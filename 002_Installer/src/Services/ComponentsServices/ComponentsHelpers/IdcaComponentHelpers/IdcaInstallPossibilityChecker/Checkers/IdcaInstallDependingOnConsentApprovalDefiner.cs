/*
 * Turns the three-state consent flag held by IIdcaConsentApprovalLocalDefiner into a yes/no
 * installation permission, and only an explicit acceptance permits installation.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers
{
    public class IdcaInstallDependingOnConsentApprovalDefiner : IIdcaInstallDependingOnConsentApprovalDefiner
    {
        private readonly IIdcaConsentApprovalLocalDefiner _idcaConsentApprovalLocalDefiner;

        public IdcaInstallDependingOnConsentApprovalDefiner(IIdcaConsentApprovalLocalDefiner idcaConsentApprovalLocalDefiner)
        {
            // The holder is kept rather than its value, so each IsPossible call sees the flag as
            // it stands at that moment.
            _idcaConsentApprovalLocalDefiner = idcaConsentApprovalLocalDefiner ?? throw new ArgumentNullException(nameof(idcaConsentApprovalLocalDefiner));
        }

        public bool IsPossible()
        {
            try
            {
                // Null means no answer yet and false means declined. Both fall through to false,
                // as does any logged exception, so only IsLocalConsentAccepted == true returns
                // true.
                if (_idcaConsentApprovalLocalDefiner.IsLocalConsentAccepted != null)
                {
                    if (_idcaConsentApprovalLocalDefiner.IsLocalConsentAccepted.Value)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking if IDCA installation is possible depending on consent approval");
            }

            return false;
        }
    }
}
