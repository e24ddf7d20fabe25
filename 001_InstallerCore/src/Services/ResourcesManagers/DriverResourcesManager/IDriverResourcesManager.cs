/*
 * Exposes the directories that hold unzipped driver files through an AsyncLazy over a string
 * collection.
 */
using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager
{
    public interface IDriverResourcesManager
    {
        AsyncLazy<ICollection<string>> DirectoriesWithUnzippedDriverFiles { get; }
    }
}
