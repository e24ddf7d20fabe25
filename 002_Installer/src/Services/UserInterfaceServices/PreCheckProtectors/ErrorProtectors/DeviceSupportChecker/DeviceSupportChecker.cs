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
    public class DeviceSupportChecker : IDeviceSupportChecker, IPreInstallSilentModeChecker
    {
        public string UiStatusBarMessage => Lang.CheckingDriverStep_CheckingDeviceSupportMsg;

        public BaseViewModel ViewModelOnFailure { get; private set; }

        public WinExitCodes? ExitCodeOnFailure { get; private set; }

        public Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            if (FindFailure(devicesToCheck) is { } failure)
            {
                ViewModelOnFailure = new ErrorStageViewModel(failure);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The error pages of all three failures close the installer with this one code.
        /// </summary>
        public Task StartCheckingInSilentAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            if (FindFailure(devicesToCheck) is not null)
            {
                ExitCodeOnFailure = WinExitCodes.PLATFORM_UNSUPPORTED;
            }

            return Task.CompletedTask;
        }

        private static HandledExceptionType? FindFailure(ICollection<DeviceDataBundle> devicesToCheck)
        {
            if (devicesToCheck.Count == 0)
            {
                return HandledExceptionType.NoDriverToInstallFound;
            }
            else if (!devicesToCheck.Any(d => d.Device.SetupClassType == DeviceSetupClassType.Display))
            {
                return HandledExceptionType.WrongPlatform;
            }
            else if (Environment.OSVersion.Version < Constants.Windows10)
            {
                return HandledExceptionType.WrongOperatingSystem;
            }

            return null;
        }
    }
}
