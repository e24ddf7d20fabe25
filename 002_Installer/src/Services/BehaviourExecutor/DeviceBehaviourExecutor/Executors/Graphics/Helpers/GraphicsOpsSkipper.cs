using System;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers
{
    /// <summary>
    /// Decides whether to skip the graphics main and post steps.
    /// </summary>
    public class GraphicsOpsSkipper : IGraphicsOpsSkipper
    {
        public bool SkipExecution(BehaviourDataBundle behaviourDataBundle)
        {
            if (behaviourDataBundle == null)
            {
                throw new ArgumentNullException(nameof(behaviourDataBundle));
            }

            try
            {
                var deviceOperationType = behaviourDataBundle.OperationTypeBundle.DeviceOperationType;

                // Any operation except a full uninstall needs at least one driver to install. A
                // null DriversToInstall throws and lands in the catch as well.
                if (deviceOperationType != DeviceOperationType.Uninstallation && behaviourDataBundle.DriversToInstall.Count == 0)
                {
                    Logger.Error("There is no graphics driver to install. Skipping graphics execution.");
                    // The throw only routes into the catch, which adds the FatalFailure result. The
                    // cancel exception never reaches the caller.
                    throw new OperationCanceledException();
                }

                return false;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking if skip execution of graphics driver.");
                behaviourDataBundle.OperationResults.Add(ResultHelpers.GetGeneralResult(OperationResult.FatalFailure));
            }

            // Reached only after a failure: the run is skipped and a FatalFailure result has already
            // been recorded.
            return true;
        }
    }
}
