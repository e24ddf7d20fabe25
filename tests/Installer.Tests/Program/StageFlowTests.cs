/*
 * Tests two stage-selection paths of the installer, using services resolved from the shared
 * Autofac container in ContainerConfig.Container. One test checks that agreeing to the terms leads
 * to the preparing-drivers stage. The other selects the IDCA component with consent unset, then
 * checks that the start selector returns a consent stage whose details button toggles its texts,
 * and that a null component list yields an error stage.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Models.Enums;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;
using Installer.Services.UserInterfaceServices.ViewModelServices.TermsAndConditionsStageViewModelServices;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices;
using Installer.ViewModels.InstallerStages;
using Xunit;

namespace Installer.Tests.Program
{
    public class StageFlowTests
    {
        [Fact]
        public async Task AfterTheTerms_WithoutTheDataCollectionExtra_ThePreparingDriversPageFollows()
        {
            // No component is selected or set up here, so the result comes from the container's
            // state as it stands.
            var next = await ContainerConfig.Container.Resolve<IAfterTermsAgreeViewSelector>().SelectViewAfterTermsAgreementAsync();

            Assert.IsType<PreparingDriversStageViewModel>(next);
        }

        [Fact]
        public void AfterTheUpdatePage_ASelectedDataCollectionExtraWithoutConsent_AsksForTheConsent_WhoseDetailsToggle()
        {
            // Reuses the parsing step from PreInstallCheckerTests before any service is resolved.
            PreInstallCheckerTests.Parse();
            // Null marks the local consent as neither accepted nor declined.
            ContainerConfig.Container.Resolve<IIdcaConsentApprovalLocalDefiner>().IsLocalConsentAccepted = null;
            var idca = ContainerConfig.Container.Resolve<IIdcaComponent>();
            idca.IsSelected = true;
            var selector = ContainerConfig.Container.Resolve<IViewOnInstallStartSelector>();

            // The selected component is wrapped in a DisplayableComponent and passed as the only
            // entry.
            var consent = Assert.IsType<ConsentStageViewModel>(selector.Select(new List<IDisplayableComponent> { new DisplayableComponent(idca) }));

            Assert.Equal(LoadingBarStepType.Setup, consent.AssignedBarStepType);
            Assert.Equal((Lang.ConsentView_IdcaHeader, Lang.ConsentView_IdcaText, Lang.Common_ShowDetailsLabel),
                (consent.ConsentHeader, consent.ActualConsentText, consent.DetailsBtnText));
            // Each execution swaps between the short and detailed texts, so the second call
            // restores the starting pair.
            consent.DetailsBtnCmd.Execute(null);
            Assert.Equal((Lang.ConsentView_IdcaDetailedText, Lang.Common_HideDetailsLabel), (consent.ActualConsentText, consent.DetailsBtnText));
            consent.DetailsBtnCmd.Execute(null);
            Assert.Equal((Lang.ConsentView_IdcaText, Lang.Common_ShowDetailsLabel), (consent.ActualConsentText, consent.DetailsBtnText));
            // A null list gives an error stage marked UnexpectedException instead of an exception
            // escaping Select.
            Assert.Equal(HandledExceptionType.UnexpectedException, Assert.IsType<ErrorStageViewModel>(selector.Select(null)).HandledExceptionType);
        }
    }
}
