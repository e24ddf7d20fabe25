/*
 * Backs a generic error page for a given handled exception type. Before the page is shown, its
 * single task asks the exception view loader, on a worker thread, for the header, description and
 * buttons that match that type. It swaps the result in as the backing model and raises change
 * notifications through the property setters. Until that task runs, the properties read from an
 * empty model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader;
using Installer.ViewModels.InstallerStages.Interfaces;

namespace Installer.ViewModels.InstallerStages
{
    public class ErrorStageViewModel : BaseViewModel, IStageWithTasksBeforeDisplaying
    {
        private ErrorStageModel _errorStageModel;

        private readonly ILogFileOpener _logFileOpener = ContainerConfig.Container.Resolve<ILogFileOpener>();
        private readonly IExceptionViewLoader _exceptionViewLoader = ContainerConfig.Container.Resolve<IExceptionViewLoader>();

        /// <summary>
        /// Starts with an empty ErrorStageModel so bindings have an object to read before the
        /// loaded model replaces it.
        /// </summary>
        public ErrorStageViewModel(HandledExceptionType handledExceptionType, params object[] parameters)
        {
            HandledExceptionType = handledExceptionType;
            Parameters = parameters;
            _errorStageModel = new ErrorStageModel();

            OpenLogInNotepadCmd = new AsyncCommand(_logFileOpener.OpenLogFileAsync);
        }

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.None;

        /// <summary>
        /// An iterator that yields one task factory. Each enumeration by the caller yields
        /// LoadExceptionModelAsync again.
        /// </summary>
        public IEnumerable<Func<Task>> BeforeDisplayingTasksAsync
        {
            get
            {
                yield return LoadExceptionModelAsync;
            }
        }

        public HandledExceptionType HandledExceptionType { get; }

        public string ErrorStageHeaderText
        {
            get
            {
                return _errorStageModel.Header;
            }
            set
            {
                _errorStageModel.Header = value;
                OnPropertyChanged(nameof(ErrorStageHeaderText));
            }
        }

        public string ErrorStageDescription
        {
            get
            {
                return _errorStageModel.Description;
            }
            set
            {
                _errorStageModel.Description = value;
                OnPropertyChanged(nameof(ErrorStageDescription));
            }
        }

        /// <summary>
        /// Maps a button key to its command. The setter replaces the whole dictionary and raises a
        /// notification, so the view sees a new dictionary rather than changes inside the old one.
        /// </summary>
        public Dictionary<string, ICommand> ErrorStageButtonInfos
        {
            get
            {
                return _errorStageModel.Buttons;
            }
            set
            {
                _errorStageModel.Buttons = value;
                OnPropertyChanged(nameof(ErrorStageButtonInfos));
            }
        }

        public IAsyncCommand OpenLogInNotepadCmd { get; private set; }
        
        private object[] Parameters { get; }

        private async Task LoadExceptionModelAsync()
        {
            try
            {
                ErrorStageModel result = await Task.Run(() =>
                {
                    return _exceptionViewLoader.GetLoadedExceptionModel(HandledExceptionType);
                }).ConfigureAwait(false);

                // The model is swapped first, so each setter below writes back a value the model
                // already holds. These assignments serve to raise PropertyChanged for the header,
                // description and buttons.
                _errorStageModel = result;
                ErrorStageHeaderText = _errorStageModel.Header;
                ErrorStageDescription = _errorStageModel.Description;
                ErrorStageButtonInfos = _errorStageModel.Buttons;
            }
            catch (Exception ex)
            {
                // A failed load is logged and swallowed, which leaves the earlier empty model in
                // place so the page still displays.
                Logger.Exception(ex);
            }
        }
    }
}
