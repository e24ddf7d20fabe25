/*
 * Supplies localized start, fail and success log texts for uninstalling the drivers of a
 * Display-class device.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors.Graphics
{
    public class GraphicsUninstallMessages : IMessageSelector
    {
        /// <summary>
        /// BehaviourType and DeviceType together form the key that the message selector filters on,
        /// and a duplicate pair logs a warning.
        /// </summary>
        public DeviceOperationType BehaviourType => DeviceOperationType.Uninstallation;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        public string StartLogMessage => Lang.DriverUninstallGraphics_UninstallationHasStartedMessage;

        public string FailLogMessage => Lang.DriverUninstallGraphics_DriverUninstallFailedMessage;

        public string SuccessLogMessage => Lang.DriverUninstallGraphics_DriverUninstallSuccessMessage;
    }
}
