/*
 * Finds INF files under the Windows DriverStore directory and keeps those whose parsed content
 * marks Intel as manufacturer. It exposes them as awaitable lazy collections. The constructor
 * wires GetIntelInfFilesAsync into IntelInfFiles, and the display and audio collections are built
 * by awaiting IntelInfFiles and filtering its items by runtime type, so all three draw on the same
 * scan. Directory lookup, file enumeration and INF parsing are delegated to the injected services,
 * and every failure is logged and replaced by an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Collectors.DriverCollector.Helpers;
using Installer.Core.Services.Locators.DriverStoreLocator;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector
{
    /// <summary>
    /// This class is searching for installed drivers in DriverStore. DriverStore is Windows
    /// specified directory, where all the installed drivers are stored. Mainly containing
    /// INF files, but not only.
    /// </summary>
    public class DriverStoreDriverCollector : IDriverStoreDriverCollector
    {
        /// <summary>
        /// Depth argument passed to IFileLocator.GetFiles for the DriverStore search; how it bounds
        /// recursion is decided by the locator.
        /// </summary>
        private const int DriverStoreSearchingFolderDepth = 1;

        private readonly IDriverStoreLocator _driverStoreLocator;
        private readonly IFileLocator _fileLocator;
        private readonly IInfFileFactory _infFileFactory;
        private readonly IInfFileLogger _infFileLogger;

        public DriverStoreDriverCollector(IDriverStoreLocator driverStoreLocator, IFileLocator fileLocator,
            IInfFileFactory infFileFactory, IInfFileLogger infFileLogger)
        {
            _driverStoreLocator = driverStoreLocator;
            _fileLocator = fileLocator;
            _infFileFactory = infFileFactory;
            _infFileLogger = infFileLogger;

            IntelInfFiles = new AsyncLazy<ICollection<IInfFile>>(GetIntelInfFilesAsync);
            // Both typed collections depend on IntelInfFiles. An item lands in the display list
            // only if it is a DisplayInfFile and in the audio list only if it is a MediaInfFile,
            // so an item of neither type appears in neither.
            IntelDisplayInfFiles = new AsyncLazy<ICollection<DisplayInfFile>>(SelectInfFilesAsync<DisplayInfFile>);
            IntelAudioInfFiles = new AsyncLazy<ICollection<MediaInfFile>>(SelectInfFilesAsync<MediaInfFile>);
        }

        public AsyncLazy<ICollection<IInfFile>> IntelInfFiles { get; }
        public AsyncLazy<ICollection<DisplayInfFile>> IntelDisplayInfFiles { get; }
        public AsyncLazy<ICollection<MediaInfFile>> IntelAudioInfFiles { get; }

        private async Task<ICollection<T>> SelectInfFilesAsync<T>() where T : IInfFile
        {
            try
            {
                var intelInfFilesList = await IntelInfFiles;
                var infFilesList = new List<T>();
                
                foreach (var infFile in intelInfFilesList)
                {
                    // The type pattern filters and casts in one step, keeping the order of the
                    // source list.
                    if (infFile is T infFileRequired)
                    {
                        infFilesList.Add(infFileRequired);
                    }
                }

                return infFilesList;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while searching for T in DriverStore.");
            }
            return new List<T>();
        }

        /// <summary>
        /// Method returns a list of Intel INF Files that are installed in the DriverStore location.
        /// </summary>
        private async Task<ICollection<IInfFile>> GetIntelInfFilesAsync()
        {
            try
            {
                // If the locator returns null, reading FullName below throws and the catch returns
                // an empty list.
                var driverStoreDirectory = _driverStoreLocator.LocateDriverStoreDirectory();

                // GetFiles is synchronous, so it runs on a thread-pool thread;
                // ConfigureAwait(false) lets the rest continue without the captured context.
                var driverStorePaths =
                    await Task.Run(() => _fileLocator.GetFiles(driverStoreDirectory.FullName,
                        "*.inf", DriverStoreSearchingFolderDepth)).ConfigureAwait(false);

                // Every found path is parsed first, and only afterwards are non-Intel files
                // dropped; the filtered list is what gets logged and returned.
                var infFilesFromDriverStore = (await _infFileFactory.CreateInfFilesFromPathsAsync(driverStorePaths).ConfigureAwait(false))
                    .Where(i => i.IsIntelManufacturer).ToList();

                _infFileLogger.Log("Found Intel INF files in DriverStore location:", infFilesFromDriverStore);
                return infFilesFromDriverStore;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while searching for Intel INF files in DriverStore.");
            }
            return new List<IInfFile>();
        }
    }
}
