/*
 * Final pipeline step. It reorders nothing and instead sets the starting selection of each entry
 * in place. Every non-IDCA entry starts selected, while an IDCA entry starts selected only when
 * local consent is recorded as accepted. The same collection instance is returned. A null input or
 * any failure is logged and turned into an empty list.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;
using System;
using System.Collections.Generic;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters
{
    public class SelectionSorter : ISorter
    {
        private readonly IIdcaConsentApprovalLocalDefiner _idcaConsentApprovalLocalDefiner;

        public SelectionSorter(IIdcaConsentApprovalLocalDefiner idcaConsentApprovalLocalDefiner)
        {
            _idcaConsentApprovalLocalDefiner = idcaConsentApprovalLocalDefiner;
        }

        public int SortingOrder => 3;

        public ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents)
        {
            try
            {
                if (displayableComponents == null)
                {
                    throw new ArgumentNullException(nameof(displayableComponents));
                }

                foreach (var component in displayableComponents)
                {
                    if (component.ComponentDetails is IIdcaComponent idcaComponent)
                    {
                        // For IDCA entries the flag is written on the component details object;
                        // for other entries it is set on the wrapper.
                        SetIsSelectedProperty(idcaComponent);
                    }
                    else
                    {
                        component.IsSelected = true;
                    }
                }

                return displayableComponents;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while sorting selections of the displayable components.");
            }

            return new List<IDisplayableComponent>();
        }

        private void SetIsSelectedProperty(IIdcaComponent idcaComponent)
        {
            // A null IsLocalConsentAccepted counts the same as false, so the entry starts
            // unselected; only an explicit true selects it.
            var isIdcaConsentAccepted = _idcaConsentApprovalLocalDefiner.IsLocalConsentAccepted != null
                                        && (bool) _idcaConsentApprovalLocalDefiner.IsLocalConsentAccepted;
            
            idcaComponent.IsSelected = isIdcaConsentAccepted;
        }
    }
}
