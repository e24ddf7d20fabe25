/*
 * Records in the registry whether the whole installer run succeeded. All operation results are
 * merged by the final result getter. The word "success" or "fail" is then written as the "install"
 * value under both the WOW6432Node subkey and the native subkey of HKEY_LOCAL_MACHINE.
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
    public class FinalResultSetter : IFinalResultSetter
    {
        private readonly IFinalResultGetter _finalResultGetter;

        public FinalResultSetter(IFinalResultGetter finalResultGetter)
        {
            _finalResultGetter = finalResultGetter;
        }

        public Task<IOperationResult> SetFinalResultInRegistryAsync(ICollection<IOperationResult> operationResults)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Null or empty input is thrown, logged and turned into the default general
                    // result, so nothing is written.
                    if (operationResults == null || operationResults.Count == 0)
                        throw new InvalidOperationException("List with all operation results is NULL or empty.");

                    var result = _finalResultGetter.GetInstallerProcessResult(operationResults);

                    string[] registrySubKeys = {"SOFTWARE\\WOW6432Node\\Intel\\GFX\\", "SOFTWARE\\Intel\\GFX\\" };
                    // Only Success maps to "success"; every other OperationResult value maps to
                    // "fail".
                    string value = result.OperationResult == OperationResult.Success ? "success" : "fail";

                    // If writing the first subkey throws, the second subkey is not written.
                    foreach (string subKey in registrySubKeys)
                    {
                        using var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(subKey, true);
                        key.SetValue("install", value);
                    }

                    return ResultHelpers.GeneralSuccessfulResult;
                }
                catch (Exception e)
                {
                    Logger.Exception(e, "Something went wrong while setting final result in registry key.");
                }

                // After any logged failure, the default result from GetGeneralResult is returned.
                return ResultHelpers.GetGeneralResult();
            });
        }
    }
}
