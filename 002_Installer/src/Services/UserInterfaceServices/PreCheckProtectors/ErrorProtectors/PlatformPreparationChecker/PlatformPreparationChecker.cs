using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Resources.Languages;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators;
using Installer.ViewModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker
{
    /// <summary>
    /// Runs the platform validators in turn; the first that finds the platform unprepared gives
    /// the page.
    /// </summary>
    public class PlatformPreparationChecker : IPlatformPreparationChecker
    {
        private readonly IEnumerable<IPlatformValidator> _platformValidators;

        public PlatformPreparationChecker(IEnumerable<IPlatformValidator> platformValidators)
        {
            _platformValidators = platformValidators ?? throw new ArgumentNullException(nameof(platformValidators));
        }

        public string UiStatusBarMessage => Lang.CheckingDriverStep_CheckingPlatformMsg;

        public BaseViewModel ViewModelOnFailure { get; private set; }

        public async Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            foreach (var platformValidator in _platformValidators)
            {
                if (!await platformValidator.IsPlatformPreparedAsync(devicesToCheck).ConfigureAwait(false))
                {
                    ViewModelOnFailure = platformValidator.ViewModelOnFailure;
                    return;
                }
            }
        }
    }
}
