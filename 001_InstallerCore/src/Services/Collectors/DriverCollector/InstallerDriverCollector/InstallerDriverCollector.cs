/*
 * Chooses the set of INF files the installer works with, preferring files found in the installer's
 * own directory and falling back to files extracted into temporary locations. The result is
 * exposed through InstallerInfFiles, an awaitable lazy collection built from
 * GetInstallerInfFilesAsync. The chosen list is logged under a header naming its source.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Collectors.DriverCollector.Helpers;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector.SubCollectors;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public class InstallerDriverCollector : IInstallerDriverCollector
    {
        private readonly IInstallerDirectoryDriverCollector _installerDirectoryDriverCollector;
        private readonly ITemporaryDirectoryDriverCollector _temporaryDirectoryDriverCollector;
        private readonly IInfFileLogger _infFileLogger;

        public InstallerDriverCollector( IInstallerDirectoryDriverCollector installerDirectoryDriverCollector,
            ITemporaryDirectoryDriverCollector temporaryDirectoryDriverCollector, IInfFileLogger infFileLogger)
        {
            _installerDirectoryDriverCollector = installerDirectoryDriverCollector;
            _temporaryDirectoryDriverCollector = temporaryDirectoryDriverCollector;
            _infFileLogger = infFileLogger;

            InstallerInfFiles = new AsyncLazy<ICollection<IInfFile>>(GetInstallerInfFilesAsync);
        }

        public AsyncLazy<ICollection<IInfFile>> InstallerInfFiles { get; }

        private async Task<ICollection<IInfFile>> GetInstallerInfFilesAsync()
        {
            try
            {
                var infsInDirectory = await _installerDirectoryDriverCollector.GetInstallerDirectoryInfFilesAsync().ConfigureAwait(false);
                // The temporary directories are searched only when the installer directory yields
                // no INF files. A non-empty directory result is returned without consulting them,
                // and an empty temporary result is still returned as is.
                if (infsInDirectory.Count == 0)
                {
                    var infsInTemp = await _temporaryDirectoryDriverCollector.GetTemporaryDirectoryInfFilesAsync().ConfigureAwait(false);
                    _infFileLogger.Log("Found INF files in temporary location:", infsInTemp);
                    return infsInTemp;
                }
                else
                {
                    _infFileLogger.Log("Found INF files in installer location:", infsInDirectory);
                    return infsInDirectory;
                }
            }
            catch (Exception e)
            {
                // If the directory collector returned null, reading Count throws and this catch
                // yields an empty list.
                Logger.Exception(e, "Something went wrong while searching for installer INF files.");
            }
            return new List<IInfFile>();
        }
    }
}
