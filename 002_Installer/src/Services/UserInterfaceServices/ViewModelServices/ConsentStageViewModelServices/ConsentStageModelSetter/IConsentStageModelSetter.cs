/*
 * Declares a setter that fills a ConsentStageModel in place and returns nothing.
 */
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter
{
    public interface IConsentStageModelSetter
    {
        void Set(ConsentStageModel consentStageModel);
    }
}
