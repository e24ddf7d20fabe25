namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner
{
    /// <summary>
    /// The class to define if the user accepted the consent
    /// </summary>
    public class IdcaConsentApprovalLocalDefiner : IIdcaConsentApprovalLocalDefiner
    {
        /// <inheritdoc />
        public bool? IsLocalConsentAccepted { get; set; }
    }
}
