/*
 * Pre-install check that asks the injected platform validators, in their given order, whether the
 * platform is ready for the devices found. The UI and silent entry points share one scan. They
 * differ only in what they keep from the first validator that answers no: its view model, or its
 * exit code. When every validator passes, the stored property becomes null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators;
using Installer.ViewModels;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker
{
    /// <summary>
    /// Runs the platform validators in turn; the first that finds the platform unprepared gives
    /// the page, or in silent mode the exit code.
    /// </summary>
    public class PlatformPreparationChecker : IPlatformPreparationChecker, IPreInstallSilentModeChecker
    {
        private readonly IEnumerable<IPlatformValidator> _platformValidators;

        public PlatformPreparationChecker(IEnumerable<IPlatformValidator> platformValidators)
        {
            _platformValidators = platformValidators ?? throw new ArgumentNullException(nameof(platformValidators));
        }

        public string UiStatusBarMessage => Lang.CheckingDriverStep_CheckingPlatformMsg;

        public BaseViewModel ViewModelOnFailure { get; private set; }

        public WinExitCodes? ExitCodeOnFailure { get; private set; }

        public async Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            // The null-conditional turns the case where no validator fails into a null view model,
            // which overwrites any value left by an earlier call.
            ViewModelOnFailure = (await FindUnpreparedAsync(devicesToCheck).ConfigureAwait(false))?.ViewModelOnFailure;
        }

        public async Task StartCheckingInSilentAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            ExitCodeOnFailure = (await FindUnpreparedAsync(devicesToCheck).ConfigureAwait(false))?.ExitCodeOnError;
        }

        private async Task<IPlatformValidator> FindUnpreparedAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            foreach (var platformValidator in _platformValidators)
            {
                // Validators after the first unprepared one are never run, so a check placed later
                // only runs when all earlier ones have passed.
                if (!await platformValidator.IsPlatformPreparedAsync(devicesToCheck).ConfigureAwait(false))
                {
                    return platformValidator;
                }
            }

            return null;
        }
    }
}
