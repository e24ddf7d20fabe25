/*
 * Picks the driver folders to install from by asking the unpacked-drivers manager first and the
 * embedded-archives manager second, keeping the first non-empty set of directory paths. The result
 * is cached in _driverDirectories and exposed through DirectoriesWithUnzippedDriverFiles, which
 * the constructor builds once from GetDirectoriesWithUnzippedDriverFilesAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.ResourcesManagers.DriverResourcesManager.SubDriverResourcesManagers;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager
{
    public class DriverResourcesManager : IDriverResourcesManager
    {
        private ICollection<string> _driverDirectories;
        private readonly List<IResourcesManager> _driverResourceManagers = new List<IResourcesManager>();

        public DriverResourcesManager(
            IUnpackedDriversResourcesManager unpackedDriversResourcesManager, 
            IEmbeddedDriversResourcesManager embeddedDriversResourcesManager)
        {
            // The order of these two adds sets priority: when unpacked folders exist, embedded
            // archives are never extracted.
            _driverResourceManagers.Add(unpackedDriversResourcesManager);
            _driverResourceManagers.Add(embeddedDriversResourcesManager);
            DirectoriesWithUnzippedDriverFiles = new AsyncLazy<ICollection<string>>(GetDirectoriesWithUnzippedDriverFilesAsync);
        }

        public AsyncLazy<ICollection<string>> DirectoriesWithUnzippedDriverFiles { get; private set; }

        private async Task<ICollection<string>> GetDirectoriesWithUnzippedDriverFilesAsync()
        {
            if (_driverDirectories != null)
            {
                return _driverDirectories;
            }

            foreach (var driverResourcesManager in _driverResourceManagers)
            {
                try
                {
                    var resourceDirectories = await driverResourcesManager.PrepareResourcesAsync().ConfigureAwait(false);
                    // Only DirectoryInfo entries count; an empty result is still stored, and the
                    // next manager overwrites it.
                    _driverDirectories = resourceDirectories.OfType<DirectoryInfo>().Select(directory => directory.FullName).ToList();
                    if (_driverDirectories.Any())
                    {
                        return _driverDirectories;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    // A failing manager ends the search instead of falling through to the next
                    // one.
                    throw;
                }
            }

            // The field stays null here only if the loop ran no iteration.
            return _driverDirectories ?? (_driverDirectories = new List<string>());
        }
    }
}
