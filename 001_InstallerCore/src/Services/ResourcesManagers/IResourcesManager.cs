/*
 * Reports a resource count and prepares resources asynchronously, returning them as
 * FileSystemInfo, so each item can be a file or a directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Installer.Core.Services.ResourcesManagers
{
    public interface IResourcesManager
    {
        Task<int> GetResourcesAmountAsync();

        Task<ICollection<FileSystemInfo>> PrepareResourcesAsync();
    }
}
