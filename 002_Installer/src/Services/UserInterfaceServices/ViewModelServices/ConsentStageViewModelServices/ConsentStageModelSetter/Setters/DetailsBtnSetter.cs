using System;
using Installer.Core.Resources.Languages;
using Installer.Models.InstallationStages;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    /// <summary>
    /// Switches the consent page between the short text with "Show details" and the detailed text
    /// with "Hide details"; IsShowDetailsBtnVisible is true while the details are shown.
    /// </summary>
    public class DetailsBtnSetter : IDetailsBtnSetter
    {
        private readonly IConsentModelCreator _consentModelCreator;

        public DetailsBtnSetter(IConsentModelCreator consentModelCreator)
        {
            _consentModelCreator = consentModelCreator ?? throw new ArgumentNullException(nameof(consentModelCreator));
        }

        public void Set(ConsentStageModel consentStageModel)
        {
            var consentModel = _consentModelCreator.Create(consentStageModel.ConsentType);
            var showDetails = !consentStageModel.IsShowDetailsBtnVisible;

            consentStageModel.ActualConsentText = showDetails ? consentModel.ConsentDetailedText : consentModel.ConsentText;
            consentStageModel.DetailsBtnText = showDetails ? Lang.Common_HideDetailsLabel : Lang.Common_ShowDetailsLabel;
            consentStageModel.IsShowDetailsBtnVisible = showDetails;
        }
    }
}
