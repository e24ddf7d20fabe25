/*
 * Declares the graphics group's conditions as two ArgumentDoesNotExist checks, one for "nodrv" and
 * one for "nogfxdrv"; how they are combined is up to the code that reads
 * OperationsGroup.Conditions.
 */
using System.Collections.Generic;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class Gfx : OperationsGroup
    {
        protected override IList<Condition> GroupConditions => new List<Condition>()
        {
            AppArgumentCondition.ArgumentDoesNotExist("nodrv"),
            AppArgumentCondition.ArgumentDoesNotExist("nogfxdrv"),
        };
    }
}
