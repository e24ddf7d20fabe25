/*
 * Gates an operation group on a mup.xml file lying directly in the installer directory, using one
 * FileExistenceCondition. The directory is stored at construction but checked only when the
 * conditions are first built. A null path therefore throws InvalidOperationException at that first
 * read, not in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class CreateMupRegKey : OperationsGroup
    {
        private readonly string _installerDirectoryPath;

        public CreateMupRegKey(string installerDirectoryPath) => _installerDirectoryPath = installerDirectoryPath;

        protected override IList<Condition> GroupConditions
        {
            get
            {
                if (_installerDirectoryPath == null)
                    throw new InvalidOperationException("Installer directory path is NULL.");

                var mupFilePath = Path.Combine(_installerDirectoryPath, @"mup.xml");

                return new List<Condition>()
                {
                    FileExistenceCondition.FileExists(mupFilePath),
                };
            }
        }
    }
}
