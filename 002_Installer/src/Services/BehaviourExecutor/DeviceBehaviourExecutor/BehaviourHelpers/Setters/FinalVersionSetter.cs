/*
 * Writes the highest version among the drivers to install into the registry. The list is sorted by
 * each INF file's version and the first entry is taken. That version is stored as the "version"
 * value under one HKEY_LOCAL_MACHINE subkey, and any error is logged and gives the default general
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public class FinalVersionSetter : IFinalVersionSetter
    {
        public Task<IOperationResult> SetDriverVersionInRegistryAsync(ICollection<DriverDataBundle> driversToInstall)
        {
            return Task.Run(() =>
            {
                try
                {
                    // An empty list is an error here rather than a no-op, so nothing is written
                    // and the failure is logged.
                    if (driversToInstall == null || driversToInstall.Count == 0)
                        throw new InvalidOperationException("List of the drivers to install is NULL or empty.");

                    var version = GetNewestDriverVersion(driversToInstall);
                    SetVersionInRegistry(version);

                    return ResultHelpers.GeneralSuccessfulResult;
                }
                catch (Exception e)
                {
                    Logger.Exception(e, "Something went wrong while setting driver version in registry key.");
                }

                return ResultHelpers.GetGeneralResult();
            });
        }
        
        private static Version GetNewestDriverVersion(ICollection<DriverDataBundle> driverBundles)
        {
            var version = driverBundles.OrderByDescending(t => t.InfFile.Version).First().InfFile.Version;
            if (version == null)
                throw new InvalidOperationException("Version of the driver is NULL.");

            return version;
        }

        private static void SetVersionInRegistry(Version version)
        {
            const string key = "SOFTWARE\\Intel\\GFX\\";
            using var regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key, true);

            // SetValue receives the Version object, which the registry API stores as its string
            // form.
            regKey.SetValue("version", version);
        }
    }
}
