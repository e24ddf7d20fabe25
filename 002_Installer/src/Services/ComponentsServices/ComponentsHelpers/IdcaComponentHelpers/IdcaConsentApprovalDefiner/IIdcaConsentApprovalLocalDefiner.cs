/*
 * Holds a settable nullable bool for local consent approval, which allows a third, unset state.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner
{
    public interface IIdcaConsentApprovalLocalDefiner
    {
        bool? IsLocalConsentAccepted { get; set; }
    }
}
