/*
 * Lists the conditions for the update-manager group: an ArgumentDoesNotExist check for "notc", and
 * the presence of Update Manager\IntelUpdateManager.msi below the installer directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class IntelUpdateManager : OperationsGroup
    {
        private readonly string _installerDirectoryPath;

        public IntelUpdateManager(string installerDirectoryPath) => _installerDirectoryPath = installerDirectoryPath;

        protected override IList<Condition> GroupConditions
        {
            get
            {
                if (_installerDirectoryPath == null)
                    throw new InvalidOperationException("Installer directory path is NULL.");

                // Path.Combine appends the relative path with its space and backslash intact; for
                // an installer directory D:\Pkg, the checked file is D:\Pkg\Update
                // Manager\IntelUpdateManager.msi.
                var iumInstallationFilePath = Path.Combine(_installerDirectoryPath, @"Update Manager\IntelUpdateManager.msi");

                return new List<Condition>()
                {
                    AppArgumentCondition.ArgumentDoesNotExist("notc"),
                    FileExistenceCondition.FileExists(iumInstallationFilePath),
                };
            }
        }
    }
}
