/*
 * Keeps the Media-class device bundles whose matching installer INF is a MediaInfFile flagged
 * IsIntelAudioDriver. Bundles with no matching INF or another INF type are dropped. An exception
 * during filtering is logged and yields an empty list rather than a partial one.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector.Selectors
{
    public class AudioDeviceSelector : IDeviceSelector
    {
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public ICollection<DeviceDataBundle> GetProperDevices(ICollection<DeviceDataBundle> deviceDataBundles)
        {
            try
            {
                return deviceDataBundles.Where(d =>
                                        {
                                            var inf = d.MatchingInstallerInf as MediaInfFile;
                                            // The as cast gives null both for a missing INF and
                                            // for one of another type, so this single check covers
                                            // both.
                                            return inf != null && inf.IsIntelAudioDriver;
                                        })
                                        .ToList();
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while selecting audio devices");
            }

            return new List<DeviceDataBundle>();
        }
    }
}
