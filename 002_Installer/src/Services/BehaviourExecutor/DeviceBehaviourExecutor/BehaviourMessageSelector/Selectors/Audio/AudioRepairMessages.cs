/*
 * Supplies localized start, fail and success log texts for a repair run on a Media-class device.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors.Audio
{
    public class AudioRepairMessages : IMessageSelector
    {
        /// <summary>
        /// This pair of type values is the key that the message selector matches on.
        /// </summary>
        public DeviceOperationType BehaviourType => DeviceOperationType.Repair;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public string StartLogMessage => Lang.DriverRepairAudio_HasStartedMessage;

        public string FailLogMessage => Lang.DriverRepairAudio_FailMessage;

        public string SuccessLogMessage => Lang.DriverRepairAudio_SuccessMessage;
    }
}
