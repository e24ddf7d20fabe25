/*
 * Contract for producing one component's entry text asynchronously, as a building block of the
 * components description.
 */
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Creators
{
    public interface IComponentEntryCreator
    {
        Task<string> GetComponentEntryAsync();
    }
}
