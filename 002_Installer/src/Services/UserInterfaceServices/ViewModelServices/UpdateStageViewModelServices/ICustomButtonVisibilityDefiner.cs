/*
 * Contract that decides from the displayable components whether the custom installation button is
 * visible.
 */
using System.Collections.Generic;
using Installer.Models.StageHelpers;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices
{
    public interface ICustomButtonVisibilityDefiner
    {
        bool IsVisible(IEnumerable<IDisplayableComponent> displayableComponents);
    }
}
