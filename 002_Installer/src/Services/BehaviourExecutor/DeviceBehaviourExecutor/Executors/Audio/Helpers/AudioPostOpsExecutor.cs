using System;
using System.Threading.Tasks;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio.Helpers
{
    /// <summary>
    /// Logs the outcome of the audio operation; the registry markers and display steps belong to
    /// graphics.
    /// </summary>
    public class AudioPostOpsExecutor : IAudioPostOpsExecutor
    {
        private readonly IBehaviourResultLogger _behaviourResultLogger;

        public AudioPostOpsExecutor(IBehaviourResultLogger behaviourResultLogger)
        {
            _behaviourResultLogger = behaviourResultLogger ?? throw new ArgumentNullException(nameof(behaviourResultLogger));
        }

        public Task ExecutePostOperationsAsync(BehaviourDataBundle behaviourDataBundle)
        {
            _behaviourResultLogger.Log(behaviourDataBundle);
            return Task.CompletedTask;
        }
    }
}
