/*
 * Walks the user through a collection of warning protectors one at a time before installation
 * continues. The first protector's model is loaded before display. Yes and OK move to the next
 * protector or, after the last one, show the update installation stage. No shows the error stage
 * type that the current protector declares, while Cancel and Close exit with the warning-check
 * exit code. _indexOfCurrentDisplayedProtector ties the model on screen to the protector consulted
 * on No, and any failure in Yes or No falls back to the fatal error stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using Installer.Utilities;
using Installer.ViewModels.InstallerStages.Interfaces;

namespace Installer.ViewModels.InstallerStages
{
    public class PreInstallWarningProtectionViewModel : BaseViewModel, IStageWithTasksBeforeDisplaying
    {
        /// <summary>
        /// Backing model for the bound text and button visibility. It is never replaced; LoadModel
        /// only overwrites it field by field.
        /// </summary>
        private readonly PreProtectionBrokenModel _preProtectionBrokenModel;
        private readonly BaseViewModel _previousViewModel;
        private readonly ICollection<IWarningPreInstallProtector> _protectorsToDisplay;
        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();
        
        /// <summary>
        /// Zero-based position in _protectorsToDisplay of the protector whose model is on screen.
        /// It starts at 0 and advances only after a successful load.
        /// </summary>
        private int _indexOfCurrentDisplayedProtector;

        public PreInstallWarningProtectionViewModel(BaseViewModel previousViewModel, ICollection<IWarningPreInstallProtector> protectorsToDisplay)
        {
            _preProtectionBrokenModel = new PreProtectionBrokenModel();
            _previousViewModel = previousViewModel;
            _protectorsToDisplay = protectorsToDisplay;

            // Close and Cancel behave the same way: both request cleanup and pass the
            // WarningCheckFailed exit code.
            CloseAppCmd = new RelayCommand(() =>
            {
                _appCloser.CloseApp(cleanUp: true, exitCode: WinExitCodes.WarningCheckFailed);
            });

            YesCmd = new AsyncCommand(YesAsync);
            NoCmd = new AsyncCommand(NoAsync);

            // OK reuses YesAsync, so acknowledging a protector advances exactly like confirming
            // it.
            OkCmd = new AsyncCommand(YesAsync);
            CancelCmd = new RelayCommand(() =>
            {
                _appCloser.CloseApp(cleanUp: true, exitCode: WinExitCodes.WarningCheckFailed);
            });
        }

        public IRelayCommand CloseAppCmd { get; }

        public IAsyncCommand YesCmd { get; }

        public IAsyncCommand NoCmd { get; }

        public IAsyncCommand OkCmd { get; }

        public IRelayCommand CancelCmd { get; }

        public string HeaderText
        {
            get
            {
                return _preProtectionBrokenModel.Header ?? string.Empty;
            }
            set
            {
                _preProtectionBrokenModel.Header = value;
                OnPropertyChanged(nameof(HeaderText));
            }
        }

        public string DescriptionText
        {
            get
            {
                return _preProtectionBrokenModel.Description ?? string.Empty;
            }
            set
            {
                _preProtectionBrokenModel.Description = value;
                OnPropertyChanged(nameof(DescriptionText));
            }
        }

        public bool IsYesButtonVisible
        {
            get
            {
                return _preProtectionBrokenModel.IsYesButtonVisible;
            }
            set
            {
                _preProtectionBrokenModel.IsYesButtonVisible = value;
                OnPropertyChanged(nameof(IsYesButtonVisible));
            }
        }

        public bool IsNoButtonVisible
        {
            get
            {
                return _preProtectionBrokenModel.IsNoButtonVisible;
            }
            set
            {
                _preProtectionBrokenModel.IsNoButtonVisible = value;
                OnPropertyChanged(nameof(IsNoButtonVisible));
            }
        }

        public bool IsCancelButtonVisible
        {
            get
            {
                return _preProtectionBrokenModel.IsCancelButtonVisible;
            }
            set
            {
                _preProtectionBrokenModel.IsCancelButtonVisible = value;
                OnPropertyChanged(nameof(IsCancelButtonVisible));
            }
        }

        public bool IsOkButtonVisible
        {
            get
            {
                return _preProtectionBrokenModel.IsOkButtonVisible;
            }
            set
            {
                _preProtectionBrokenModel.IsOkButtonVisible = value;
                OnPropertyChanged(nameof(IsOkButtonVisible));
            }
        }

        /// <summary>
        /// Yields the first-protector load, so the header, description and buttons are filled in
        /// before the page appears.
        /// </summary>
        public IEnumerable<Func<Task>> BeforeDisplayingTasksAsync
        {
            get
            {
                yield return LoadFirstProtectorModelAsync;
            }
        }

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.PreInstall;

        private static Task DisplayUpdateStageViewAsync()
        {
            return MainWindowViewModel.Instance.DisplayStageAsync(new UpdateInstallationStageViewModel());
        }

        /// <summary>
        /// A null model from a protector becomes an InvalidOperationException, so callers fail
        /// instead of binding nothing.
        /// </summary>
        private static PreProtectionBrokenModel GetPreProtectionBrokenModelOrThrowIfNull(IWarningPreInstallProtector protector)
        {
            PreProtectionBrokenModel preProtectionBrokenModel = protector.CreateProtectorModel();

            if (preProtectionBrokenModel is null)
            {
                throw new InvalidOperationException("IWarningPreInstallProtector is NULL.");
            }

            return preProtectionBrokenModel;
        }

        private async Task YesAsync()
        {
            try
            {
                // Example with three protectors. At index 0, 3 > 1, so the second protector is
                // loaded. At index 1, 3 > 2, so the third is loaded. At index 2, 3 > 3 is false,
                // so the update installation stage is shown.
                bool hasNextProtector = _protectorsToDisplay.Count > (_indexOfCurrentDisplayedProtector + 1);

                if (hasNextProtector)
                {
                    await LoadNextProtectorModelAsync().ConfigureAwait(true);
                }
                else
                {
                    await DisplayUpdateStageViewAsync().ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                // Any failure while advancing is logged, and the fatal error stage replaces this
                // page.
                Logger.Exception(ex, "Something went wrong while displaying warning protection on user confirmation. (\"Yes\" button click).");
                await MainWindowViewModel.Instance.DisplayStageAsync(new ErrorStageViewModel(HandledExceptionType.FatalError)).ConfigureAwait(true);
            }
        }

        private async Task NoAsync()
        {
            try
            {
                // The stage to show is chosen by the protector currently on screen, which is
                // looked up through the shared index.
                HandledExceptionType? exceptionTypeWhenCannotContinue = GetErrorTypeOfCurrentDisplayingProtectorModel();

                // A null here means the lookup threw and was logged. Throwing sends control to the
                // catch below and so to the fatal error stage.
                if (!exceptionTypeWhenCannotContinue.HasValue)
                {
                    throw new InvalidOperationException("The current protector model is NULL");
                }

                await MainWindowViewModel.Instance.DisplayStageAsync(new ErrorStageViewModel(exceptionTypeWhenCannotContinue.Value)).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while displaying warning protection on failure. (\"No\" button click).");
                await MainWindowViewModel.Instance.DisplayStageAsync(new ErrorStageViewModel(HandledExceptionType.FatalError)).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Runs on a thread pool task, and errors are logged and swallowed. An empty collection
        /// makes First throw, which leaves the page with empty text and default button visibility
        /// while the index stays at 0.
        /// </summary>
        private Task LoadFirstProtectorModelAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    IWarningPreInstallProtector protector = _protectorsToDisplay.First();
                    LoadModel(protector);

                    _indexOfCurrentDisplayedProtector = 0;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex, "Something went wrong while loading first model in PreInstallWarningProtectionViewModel.");
                }
            });
        }

        private Task LoadNextProtectorModelAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // The index is incremented only after LoadModel succeeds; a failed load is
                    // rethrown, so YesAsync shows the fatal error page.
                    IWarningPreInstallProtector protector = _protectorsToDisplay.ElementAt(_indexOfCurrentDisplayedProtector + 1);
                    LoadModel(protector);

                    _indexOfCurrentDisplayedProtector++;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex, "Something went wrong while loading next protector model.");
                    throw;
                }
            });
        }

        /// <summary>
        /// Returns null when ElementAt throws, for example when the index is past the end of the
        /// collection. The exception is logged, not propagated.
        /// </summary>
        private HandledExceptionType? GetErrorTypeOfCurrentDisplayingProtectorModel()
        {
            try
            {
                return _protectorsToDisplay.ElementAt(_indexOfCurrentDisplayedProtector).ExceptionTypeWhenCannotContinue;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting error model of current displaying protector model.");
            }

            return default;
        }

        /// <summary>
        /// Copies each display field through the public setters, so each one raises
        /// PropertyChanged. Null header or description texts become empty strings.
        /// </summary>
        private void LoadModel(IWarningPreInstallProtector protector)
        {
            PreProtectionBrokenModel model = GetPreProtectionBrokenModelOrThrowIfNull(protector);

            HeaderText = model.Header ?? string.Empty;
            DescriptionText = model.Description ?? string.Empty;

            IsYesButtonVisible = model.IsYesButtonVisible;
            IsNoButtonVisible = model.IsNoButtonVisible;
            IsCancelButtonVisible = model.IsCancelButtonVisible;
            IsOkButtonVisible = model.IsOkButtonVisible;
        }
    }
}
