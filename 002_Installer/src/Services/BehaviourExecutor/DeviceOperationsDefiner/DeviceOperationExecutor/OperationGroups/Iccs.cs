/*
 * Builds the condition list for a group that needs ICCS\SetupICCS.exe under the installer
 * directory and a system version of at least Constants.WindowsVista. Although it derives from Gfx,
 * its override replaces the Gfx list rather than extending it. As a result, the "nodrv" and
 * "nogfxdrv" argument checks are not part of its conditions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class Iccs : Gfx
    {
        private readonly string _installerDirectoryPath;

        public Iccs(string installerDirectoryPath) => _installerDirectoryPath = installerDirectoryPath;

        protected override IList<Condition> GroupConditions
        {
            get
            {
                if (_installerDirectoryPath == null)
                    throw new InvalidOperationException("Installer directory path is NULL.");

                var iccsSetupFilePath = Path.Combine(_installerDirectoryPath, @"ICCS\SetupICCS.exe");

                return new List<Condition>()
                {
                    FileExistenceCondition.FileExists(iccsSetupFilePath),
                    OperatingSystemVersionCondition.SystemVersionAtLeast(Constants.WindowsVista),
                };
            }
        }
    }
}
