/*
 * Chooses the stage that follows agreement to the terms. It returns a consent stage for IDCA when
 * an available extra implementing IIdcaComponent may be shown, and the driver preparation stage
 * otherwise. Any exception is logged, and an installation-failed error stage is returned instead.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Models.Enums;
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.TermsAndConditionsStageViewModelServices
{
    public class AfterTermsAgreeViewSelector : IAfterTermsAgreeViewSelector
    {
        private readonly IComponentsCollector _componentsCollector;

        public AfterTermsAgreeViewSelector(IComponentsCollector componentsCollector)
        {
            _componentsCollector = componentsCollector;
        }

        public async Task<BaseViewModel> SelectViewAfterTermsAgreementAsync()
        {
            try
            {
                // Only the first IIdcaComponent among the extras is examined. FirstOrDefault
                // yields null when there is none, which leads to the driver preparation stage. No
                // ConfigureAwait(false) is used, so the code after the await resumes on the
                // caller's captured context, if there is one.
                var idca = (await _componentsCollector.AvailableExtras).FirstOrDefault(c => c is IIdcaComponent) as IIdcaComponent;
                if (idca != null && idca.CanDisplayOnUi())
                {
                    return new ConsentStageViewModel(ConsentType.Idca);
                }
                else
                {
                    return new PreparingDriversStageViewModel();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while selecting view after terms agreement.");
            }

            return new ErrorStageViewModel(HandledExceptionType.InstallationFailed);
        }
    }
}
