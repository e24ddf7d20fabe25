/*
 * Picks the view model the update stage shows when installation starts. If the first IDCA entry in
 * the list is selected while local consent is not explicitly accepted, it opens the IDCA consent
 * stage with the component details. Otherwise it opens the progress bar view, which starts an
 * update of the display and audio devices the installer supports. Any exception, such as one from
 * a null list, is logged and produces an error stage for an unexpected exception.
 */
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Utilities.Logging;
using Installer.Models.Enums;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsCollector;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices
{
    public class ViewOnInstallStartSelector : IViewOnInstallStartSelector
    {
        private readonly IIdcaConsentApprovalLocalDefiner _idcaConsentApprovalLocalDefiner;
        private readonly IDeviceBundleCollector _deviceBundleCollector;

        public ViewOnInstallStartSelector(
            IIdcaConsentApprovalLocalDefiner idcaConsentApprovalLocalDefiner,
            IDeviceBundleCollector deviceBundleCollector)
        {
            _idcaConsentApprovalLocalDefiner = idcaConsentApprovalLocalDefiner;
            _deviceBundleCollector = deviceBundleCollector;
        }

        public BaseViewModel Select(ICollection<IDisplayableComponent> displayableComponents)
        {
            try
            {
                // Null consent counts as not accepted, the same rule SelectionSorter uses for the
                // IDCA entry's starting selection.
                var isLocalConsentAccepted = _idcaConsentApprovalLocalDefiner.IsLocalConsentAccepted != null
                                             && (bool)_idcaConsentApprovalLocalDefiner.IsLocalConsentAccepted;

                var components = displayableComponents.Select(c => c.ComponentDetails).ToList();
                // Only the first entry whose details are an IIdcaComponent is considered.
                var idcaComponent =
                    displayableComponents.FirstOrDefault(c => c.ComponentDetails is IIdcaComponent);

                // An unselected IDCA entry, or consent that is already accepted, skips the consent
                // screen and goes straight to the progress view.
                if (idcaComponent != null && idcaComponent.IsSelected && isLocalConsentAccepted == false)
                {
                    return new ConsentStageViewModel(ConsentType.Idca, components);
                }

                // Both view models receive the same details list, in the order of the incoming
                // entries.
                return new ProgressBarViewModel(_deviceBundleCollector.DisplayAndAudioDevicesSupportedByInstaller, DeviceOperationType.Update, components);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while selecting view on installation start.");
            }

            return new ErrorStageViewModel(HandledExceptionType.UnexpectedException);
        }
    }
}
