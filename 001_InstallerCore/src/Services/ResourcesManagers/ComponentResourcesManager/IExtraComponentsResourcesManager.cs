/*
 * Asynchronously lists embedded components as a collection of strings for the caller to use.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Core.Services.ResourcesManagers.ComponentResourcesManager
{
    public interface IExtraComponentsResourcesManager
    {
        Task<ICollection<string>> GetEmbeddedComponentsAsync();
    }
}
