/*
 * Contract that asynchronously chooses which view model comes next once the terms and conditions
 * have been agreed to.
 */
using System.Threading.Tasks;
using Installer.ViewModels;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.TermsAndConditionsStageViewModelServices
{
    public interface IAfterTermsAgreeViewSelector
    {
        Task<BaseViewModel> SelectViewAfterTermsAgreementAsync();
    }
}
