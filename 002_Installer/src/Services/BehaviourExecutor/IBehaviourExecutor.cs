/*
 * Declares the top-level behaviour run, which takes device bundles and a DeviceOperationType and
 * returns an IOperationResult. CancelExecution is a separate call for stopping a run, and the type
 * is IDisposable, so its owner must dispose it.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor
{
    public interface IBehaviourExecutor : IDisposable
    {
        Task<IOperationResult> ExecuteBehaviourAsync(ICollection<DeviceDataBundle> deviceDataBundles, DeviceOperationType deviceOperationType);

        void CancelExecution();
    }
}
