using System;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio.Helpers
{
    /// <summary>
    /// Audio drivers come with the graphics drivers only on some platforms, so a run without any
    /// audio device is skipped quietly rather than failed.
    /// </summary>
    public class AudioOpsSkipper : IAudioOpsSkipper
    {
        public bool SkipExecution(BehaviourDataBundle behaviourDataBundle)
        {
            if (behaviourDataBundle == null)
            {
                throw new ArgumentNullException(nameof(behaviourDataBundle));
            }

            if (behaviourDataBundle.OperationDeviceBundle.Count > 0)
            {
                return false;
            }

            Logger.Message("There is no audio device to operate on. Skipping audio execution.");
            return true;
        }
    }
}
