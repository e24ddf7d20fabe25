/*
 * Specializes the audio group with an override that rebuilds the same single "nodrv"
 * ArgumentDoesNotExist condition that Audio declares, so both groups check the same argument.
 */
using System.Collections.Generic;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class AudioInstallation : Audio
    {
        protected override IList<Condition> GroupConditions => new List<Condition>() { AppArgumentCondition.ArgumentDoesNotExist("nodrv") };
    }
}
