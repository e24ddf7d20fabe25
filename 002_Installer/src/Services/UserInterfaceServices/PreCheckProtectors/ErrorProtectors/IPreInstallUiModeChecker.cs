/*
 * Declares the UI-mode pre-install check over devices. The task returns nothing, so the outcome is
 * read afterwards from a status bar message and from the view model to show on failure.
 */
using Installer.Core.Models;
using Installer.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors
{
    public interface IPreInstallUiModeChecker
    {
        string UiStatusBarMessage { get; }

        BaseViewModel ViewModelOnFailure { get; }

        Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck);
    }
}
