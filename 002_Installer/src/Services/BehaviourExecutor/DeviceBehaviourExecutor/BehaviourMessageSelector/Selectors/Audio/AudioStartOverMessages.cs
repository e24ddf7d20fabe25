/*
 * Supplies localized start, fail and success log texts for a StartOver run on a Media-class
 * device, using the fresh-install texts.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors.Audio
{
    public class AudioStartOverMessages : IMessageSelector
    {
        /// <summary>
        /// Matched together with DeviceType, and no other selector should share this pair.
        /// </summary>
        public DeviceOperationType BehaviourType => DeviceOperationType.StartOver;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public string StartLogMessage => Lang.FreshDriverInstallAudio_InstallationStartedMessage;

        public string FailLogMessage => Lang.FreshDriverInstallAudio_FailMessage;

        public string SuccessLogMessage => Lang.FreshDriverInstallAudio_SuccessMessage;
    }
}
