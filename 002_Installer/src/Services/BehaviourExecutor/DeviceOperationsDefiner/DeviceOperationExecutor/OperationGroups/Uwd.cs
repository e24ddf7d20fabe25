/*
 * Lists this group's conditions: the UWD application argument exists and noUWDcleanup does not;
 * the list is rebuilt on every read.
 */
using System.Collections.Generic;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class Uwd : OperationsGroup
    {
        protected override IList<Condition> GroupConditions => new List<Condition>
        {
            AppArgumentCondition.ArgumentExists("UWD"),
            AppArgumentCondition.ArgumentDoesNotExist("noUWDcleanup")
        };
    }
}
