/*
 * Defines the audio operation group's conditions as a single AppArgumentCondition built by
 * ArgumentDoesNotExist for the "nodrv" argument.
 */
using System.Collections.Generic;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class Audio : OperationsGroup
    {
        protected override IList<Condition> GroupConditions => new List<Condition>() { AppArgumentCondition.ArgumentDoesNotExist("nodrv") };
    }
}
