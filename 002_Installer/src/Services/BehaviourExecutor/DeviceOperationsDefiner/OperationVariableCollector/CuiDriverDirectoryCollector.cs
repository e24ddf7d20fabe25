/*
 * Finds, in the driver store directory, the most recently written folder for one of two CUI driver
 * packages and returns its full path, or null after a warning if there is none. Each property read
 * searches the store again.
 */
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using System;
using System.Linq;
using Installer.Core.Services.Locators.DriverStoreLocator;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector
{
    public class CuiDriverDirectoryCollector : ICuiDriverDirectoryCollector
    {
        private readonly IDriverStoreLocator _driverStoreLocator;

        public CuiDriverDirectoryCollector(IDriverStoreLocator driverStoreLocator)
        {
            _driverStoreLocator = driverStoreLocator ?? throw new ArgumentNullException(nameof(driverStoreLocator));
        }

        public string? CuiDchDriverDirectoryPath
        {
            get
            {
                // The pattern matches folders whose names begin with cui_dch.inf. Ascending
                // LastWriteTimeUtc puts the newest folder last.
                var drivers = _driverStoreLocator.LocateDriverStoreDirectory().GetDirectories("cui_dch.inf*")
                    .OrderBy(directory => directory.LastWriteTimeUtc);

                if (!drivers.Any())
                {
                    Logger.Warning("Could not find the directory with CUI_DCH driver in the drivers store.");
                }

                // Any and LastOrDefault both work on the array that GetDirectories already
                // returned, so the disk is read once per property access.
                return drivers.LastOrDefault()?.FullName;
            }
        }

        public string? CuiDcDriverDirectoryPath
        {
            get
            {
                // cui_dc.inf* needs ".inf" right after "cui_dc", so cui_dch.inf folders are not
                // matched here and the two properties cannot return each other's folder.
                var drivers = _driverStoreLocator.LocateDriverStoreDirectory().GetDirectories("cui_dc.inf*")
                    .OrderBy(directory => directory.LastWriteTimeUtc);

                if (!drivers.Any())
                {
                    Logger.Warning("Could not find the directory with CUI_DC driver in the drivers store.");
                }

                return drivers.LastOrDefault()?.FullName;
            }
        }
    }
}
