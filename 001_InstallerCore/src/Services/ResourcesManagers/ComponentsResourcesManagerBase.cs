/*
 * Base for resource managers that gather prepared files or folders into the shared
 * PreparedResources collection, which each subclass must assign before
 * AnyPreparedResourceIsLocatedInTempFolder reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Core.Services.ResourcesManagers
{
    public abstract class ComponentsResourcesManagerBase<TManager> : IResourcesManager
        where TManager : ComponentsResourcesManagerBase<TManager>
    {
        protected ICollection<FileSystemInfo> PreparedResources;

        public abstract Task<int> GetResourcesAmountAsync();

        public abstract Task<ICollection<FileSystemInfo>> PrepareResourcesAsync();

        protected abstract Task PrepareResourcesForBeingUsedAsync();

        protected bool AnyPreparedResourceIsLocatedInTempFolder()
        {
            var tempPath = Path.GetTempPath();
            // A plain case-sensitive substring test: any path that contains the temp path anywhere
            // counts.
            return PreparedResources.Any(resource => resource.FullName.Contains(tempPath, StringComparison.InvariantCulture));
        }
    }
}
