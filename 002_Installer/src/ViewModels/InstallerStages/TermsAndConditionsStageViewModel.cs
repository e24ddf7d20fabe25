/*
 * Backs the terms step. The agree button starts disabled and is enabled either by EnableNextBtnCmd
 * or, at construction, when the passive-mode switch was parsed. Agreeing asks a selector service
 * for the next stage and displays it through the main window.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Models.Enums;
using Installer.MVVM.Common;
using Installer.Services.UserInterfaceServices.ViewModelServices.TermsAndConditionsStageViewModelServices;
using Installer.Utilities;

namespace Installer.ViewModels.InstallerStages
{
    public class TermsAndConditionsStageViewModel : BaseViewModel
    {
        #region Fields

        private readonly IArgsParserService _argsParserService = ContainerConfig.Container.Resolve<IArgsParserService>();
        private readonly IAfterTermsAgreeViewSelector _afterTermsAgreeViewSelector = ContainerConfig.Container.Resolve<IAfterTermsAgreeViewSelector>();

        private bool _isAgreeBtnEnabled;

        #endregion


        #region Constructors

        public TermsAndConditionsStageViewModel()
        {
            this.AgreeTermsCmd = new AsyncCommand(this.AgreeToTermsAsync);
            this.EnableNextBtnCmd = new RelayCommand(this.EnableAgreeBtn);

            // Passive mode enables the button at once, so no separate enabling step is needed
            // before agreeing.
            if (this.IsPassiveModeEnabled())
            {
                this.IsAgreeBtnEnabled = true;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Once set to true by either path, nothing in this class sets it back to false.
        /// </summary>
        public bool IsAgreeBtnEnabled
        {
            get => this._isAgreeBtnEnabled;
            set
            {
                this._isAgreeBtnEnabled = value;
                this.OnPropertyChanged(nameof(this.IsAgreeBtnEnabled));
            }
        }

        public IAsyncCommand AgreeTermsCmd { get; }

        public ICommand EnableNextBtnCmd { get; }

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.PreInstall;

        #endregion


        private async Task AgreeToTermsAsync()
        {
            // Neither await resumes on the captured context, so the stage display may be requested
            // from a pool thread.
            var nextViewVm = await this._afterTermsAgreeViewSelector.SelectViewAfterTermsAgreementAsync().ConfigureAwait(false);
            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(nextViewVm).ConfigureAwait(false);
        }


        private void EnableAgreeBtn() => this.IsAgreeBtnEnabled = true;


        private bool IsPassiveModeEnabled()
        {
            return this._argsParserService.ParsedSwitches.PassiveMode;
        }
    }
}
