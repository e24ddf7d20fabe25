/*
 * Runs the graphics-driver work for display devices in four steps: build one shared bundle from
 * the incoming device data, run the general pre-operations, ask the skipper whether to stop, then
 * run the main and post operations in that order. Each step reads and adds to the same bundle, and
 * the caller gets that bundle back. Only the main step receives the cancellation token. A
 * cancellation is passed on to the caller. Any other exception is logged, and the method then
 * returns null instead of a bundle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics
{
    public class GraphicsOpsExecutor : IOpsExecutor
    {
        private readonly IGeneralPreOpsExecutor _generalPreOpsExecutor;
        private readonly IGraphicsMainOpsExecutor _graphicsMainOpsExecutor;
        private readonly IGraphicsPostOpsExecutor _graphicsPostOpsExecutor;
        private readonly IGraphicsOpsSkipper _graphicsOpsSkipper;

        public GraphicsOpsExecutor(
            IGeneralPreOpsExecutor generalPreOpsExecutor,
            IGraphicsMainOpsExecutor graphicsMainOpsExecutor,
            IGraphicsPostOpsExecutor graphicsPostOpsExecutor,
            IGraphicsOpsSkipper graphicsOpsSkipper)
        {
            _generalPreOpsExecutor = generalPreOpsExecutor;
            _graphicsMainOpsExecutor = graphicsMainOpsExecutor;
            _graphicsPostOpsExecutor = graphicsPostOpsExecutor;
            _graphicsOpsSkipper = graphicsOpsSkipper;
        }

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        public int ExecutionOrder => 0;

        public async Task<BehaviourDataBundle> ExecuteAsync(DeviceOperationType deviceOperationType, ICollection<DeviceDataBundle> dataBundles, CancellationToken cancellationToken)
        {
            try
            {
                // The bundle is always tagged as Display, whatever the incoming data holds, so the
                // helpers below all see the same device class.
                var behaviourDataBundle = new BehaviourDataBundle(dataBundles, new OperationTypeBundle(deviceOperationType, DeviceSetupClassType.Display));
                await _generalPreOpsExecutor.ExecuteAsync(behaviourDataBundle).ConfigureAwait(false);

                // When the skipper returns true, it has already added its FatalFailure result, so
                // the bundle goes back without the main or post steps running.
                if (_graphicsOpsSkipper.SkipExecution(behaviourDataBundle))
                {
                    return behaviourDataBundle;
                }

                await _graphicsMainOpsExecutor.ExecuteAsync(behaviourDataBundle, cancellationToken).ConfigureAwait(false);
                await _graphicsPostOpsExecutor.ExecuteAsync(behaviourDataBundle).ConfigureAwait(false);

                return behaviourDataBundle;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while executing graphics operations");
            }

            // Reached only after a non-cancellation exception has been logged, so callers must
            // handle a null result.
            return null;
        }
    }
}
