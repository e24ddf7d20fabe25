using System;
using Installer.Core.Resources.Languages;
using Installer.Models.InstallationStages;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    /// <summary>
    /// Starts the consent page on the short text, with the button that shows the details. The
    /// accept button stays disabled until the page enables it.
    /// </summary>
    public class ConsentTextSetter : ISetter
    {
        private readonly IConsentModelCreator _consentModelCreator;

        public ConsentTextSetter(IConsentModelCreator consentModelCreator)
        {
            _consentModelCreator = consentModelCreator ?? throw new ArgumentNullException(nameof(consentModelCreator));
        }

        public int SettingOrder => 0;

        public void Set(ConsentStageModel consentStageModel)
        {
            var consentModel = _consentModelCreator.Create(consentStageModel.ConsentType);

            consentStageModel.ConsentHeader = consentModel.ConsentHeader;
            consentStageModel.ActualConsentText = consentModel.ConsentText;
            consentStageModel.DetailsBtnText = Lang.Common_ShowDetailsLabel;
        }
    }
}
