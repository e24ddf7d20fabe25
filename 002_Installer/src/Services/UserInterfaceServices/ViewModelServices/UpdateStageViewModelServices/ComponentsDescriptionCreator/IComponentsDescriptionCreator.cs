/*
 * Contract that asynchronously builds the complete components description string for the update
 * stage.
 */
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator
{
    public interface IComponentsDescriptionCreator
    {
        Task<string> CreateAsync();
    }
}
