/*
 * Declares a setter that sets the details button of a ConsentStageModel, changing the model in
 * place.
 */
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters
{
    public interface IDetailsBtnSetter
    {
        void Set(ConsentStageModel consentStageModel);
    }
}
