/*
 * Supplies the localized header, short text and detailed text for the Idca consent type, reading
 * the language resource on each access.
 */
using Installer.Core.Resources.Languages;
using Installer.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators
{
    public class IdcaConsentCreator : IConsentCreator
    {
        public ConsentType ConsentType => ConsentType.Idca;

        public string ConsentHeader => Lang.ConsentView_IdcaHeader;

        public string ConsentText => Lang.ConsentView_IdcaText;

        public string ConsentDetailedText => Lang.ConsentView_IdcaDetailedText;
    }
}
