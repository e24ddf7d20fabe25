/*
 * Supplies localized start, fail and success log texts for a driver update on a Media-class
 * device.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors.Audio
{
    public class AudioUpdateMessages : IMessageSelector
    {
        /// <summary>
        /// Forms the lookup key with DeviceType, and the selector returns the first of any
        /// duplicates.
        /// </summary>
        public DeviceOperationType BehaviourType => DeviceOperationType.Update;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public string StartLogMessage => Lang.DriverUpdateAudio_HasStartedMessage;

        public string FailLogMessage => Lang.DriverUpdateAudio_FailMessage;

        public string SuccessLogMessage => Lang.DriverUpdateAudio_SuccessMessage;
    }
}
