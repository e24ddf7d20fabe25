using Installer.Models.Enums;

namespace Installer.Models.InstallationStages
{
    public class ConsentStageModel
    {
        public ConsentStageModel(ConsentType consentType)
        {
            ConsentType = consentType;
        }

        public ConsentType ConsentType { get; }

        public string ConsentHeader { get; set; }

        /// <summary>
        /// The consent text shown now: the short or the detailed one.
        /// </summary>
        public string ActualConsentText { get; set; }

        public string DetailsBtnText { get; set; }

        public bool IsShowDetailsBtnVisible { get; set; }

        public bool IsAcceptBtnEnabled { get; set; }
    }
}
