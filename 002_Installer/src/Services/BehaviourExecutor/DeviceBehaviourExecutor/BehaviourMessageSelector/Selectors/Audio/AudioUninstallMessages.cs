/*
 * Supplies localized start, fail and success log texts for uninstalling the drivers of a
 * Media-class device.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors.Audio
{
    public class AudioUninstallMessages : IMessageSelector
    {
        /// <summary>
        /// BehaviourType and DeviceType together form the key that the message selector filters on,
        /// and a duplicate pair logs a warning.
        /// </summary>
        public DeviceOperationType BehaviourType => DeviceOperationType.Uninstallation;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public string StartLogMessage => Lang.DriverUninstallAudio_UninstallationHasStartedMessage;

        public string FailLogMessage => Lang.DriverUninstallAudio_DriverUninstallFailedMessage;

        public string SuccessLogMessage => Lang.DriverUninstallAudio_DriverUninstallSuccessMessage;
    }
}
