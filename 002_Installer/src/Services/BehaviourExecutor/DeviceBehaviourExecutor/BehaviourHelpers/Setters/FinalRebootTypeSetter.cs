/*
 * Marks in the registry that a final reboot is needed when the combined result of all operations
 * asks for one. The results are merged by the final result getter. If the merged reboot type is
 * FinalReboot, a value named "reboot" is written under both the WOW6432Node subkey and the native
 * subkey of HKEY_LOCAL_MACHINE.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public class FinalRebootTypeSetter : IFinalRebootTypeSetter
    {
        private readonly IFinalResultGetter _finalResultGetter;

        public FinalRebootTypeSetter(IFinalResultGetter finalResultGetter)
        {
            _finalResultGetter = finalResultGetter;
        }

        public Task<IOperationResult> SetFinalRebootTypeInRegistryAsync(ICollection<IOperationResult> allOperationResults)
        {
            return Task.Run(() =>
            {
                try
                {
                    // A null or empty list is treated as an error: it is thrown, logged, and
                    // turned into the default general result.
                    if (allOperationResults == null || allOperationResults.Count == 0)
                        throw new InvalidOperationException("List with all operation results is NULL or empty.");

                    var result = _finalResultGetter.GetInstallerProcessResult(allOperationResults);

                    string[] registrySubKeys = {"SOFTWARE\\WOW6432Node\\Intel\\GFX\\", "SOFTWARE\\Intel\\GFX\\" };
                    // For any other reboot type nothing is written, and existing values are left
                    // as they are.
                    if (result.Reboot == RebootType.FinalReboot)
                    {
                        foreach (string subKey in registrySubKeys)
                        {
                            SetRebootInRegistry(subKey);
                        }
                    }

                    return ResultHelpers.GeneralSuccessfulResult;
                }
                catch (Exception e)
                {
                    Logger.Exception(e, "Something went wrong while setting reboot type in registry key.");
                }

                return ResultHelpers.GetGeneralResult();
            });
        }

        private static void SetRebootInRegistry(string subKey)
        {
            // CreateSubKey opens the key for writing and creates it if it is absent; writing under
            // HKEY_LOCAL_MACHINE needs administrative rights.
            using var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(subKey, true);

            key.SetValue("reboot", "reboot");
        }
    }
}
