/*
 * Builds the conditions for the media group: the system must match Constants.WindowsVista through
 * IsSpecificSystem, unlike Iccs, which accepts that version or later. Media\Media.cab must also
 * exist under the installer directory. The class is sealed, so no subclass can replace this list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public sealed class Media : OperationsGroup
    {
        private readonly string _installerDirectoryPath;

        public Media(string installerDirectoryPath) => _installerDirectoryPath = installerDirectoryPath;

        protected override IList<Condition> GroupConditions
        {
            get
            {
                if (_installerDirectoryPath == null)
                    throw new InvalidOperationException("Installer directory path is NULL.");

                var mediaFilePath = Path.Combine(_installerDirectoryPath, @"Media\Media.cab");

                return new List<Condition>()
                {
                    OperatingSystemVersionCondition.IsSpecificSystem(Constants.WindowsVista),
                    FileExistenceCondition.FileExists(mediaFilePath),
                };
            }
        }
    }
}
