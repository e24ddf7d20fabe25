/*
 * Contract with a single asynchronous check whose bool result reports whether the tested entry
 * exists.
 */
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Helpers
{
    public interface IIgccNextEntryExistenceDefiner
    {
        Task<bool> ExistAsync();
    }
}
