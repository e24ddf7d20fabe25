/*
 * Derives from Gfx and overrides GroupConditions with a fresh list holding the same two checks,
 * "nodrv" and "nogfxdrv", in the same order.
 */
using System.Collections.Generic;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    public class GfxInstallation : Gfx
    {
        protected override IList<Condition> GroupConditions => new List<Condition>()
        {
            AppArgumentCondition.ArgumentDoesNotExist("nodrv"),
            AppArgumentCondition.ArgumentDoesNotExist("nogfxdrv"),
        };
    }
}
