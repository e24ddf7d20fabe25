using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker
{
    /// <summary>
    /// The devices to check are those the installer has a driver for. None at all means the
    /// package does not fit this computer; no display device among them means it does not fit
    /// its graphics platform.
    /// </summary>
    public class DeviceSupportChecker : IDeviceSupportChecker
    {
        public string UiStatusBarMessage => Lang.CheckingDriverStep_CheckingDeviceSupportMsg;

        public BaseViewModel ViewModelOnFailure { get; private set; }

        public Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            if (devicesToCheck.Count == 0)
            {
                ViewModelOnFailure = new ErrorStageViewModel(HandledExceptionType.NoDriverToInstallFound);
            }
            else if (!devicesToCheck.Any(d => d.Device.SetupClassType == DeviceSetupClassType.Display))
            {
                ViewModelOnFailure = new ErrorStageViewModel(HandledExceptionType.WrongPlatform);
            }
            else if (Environment.OSVersion.Version < Constants.Windows10)
            {
                ViewModelOnFailure = new ErrorStageViewModel(HandledExceptionType.WrongOperatingSystem);
            }

            return Task.CompletedTask;
        }
    }
}
