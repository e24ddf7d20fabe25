/*
 * Keeps the Display-class device bundles whose matching installer INF is a DisplayInfFile that the
 * injected IIntelGfxDriverDefiner accepts as an Intel graphics driver. ToList runs the filter
 * eagerly inside the try. An exception from the definer on any bundle is therefore logged, and the
 * whole call returns an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.IntelGfxDriverDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector.Selectors
{
    public class GraphicsDeviceSelector : IDeviceSelector
    {
        private readonly IIntelGfxDriverDefiner _intelGfxDriverDefiner;

        public GraphicsDeviceSelector(IIntelGfxDriverDefiner intelGfxDriverDefiner)
        {
            _intelGfxDriverDefiner = intelGfxDriverDefiner;
        }
        
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        public ICollection<DeviceDataBundle> GetProperDevices(ICollection<DeviceDataBundle> deviceDataBundles)
        {
            try
            {
                return deviceDataBundles.Where(d =>
                                        {
                                            var inf = d.MatchingInstallerInf as DisplayInfFile;
                                            // The definer is consulted only for DisplayInfFile
                                            // instances; a missing INF or one of another type is
                                            // rejected before it.
                                            return inf != null && _intelGfxDriverDefiner.IsIntelGfxDriver(inf);
                                        })
                                        .ToList();
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while selecting graphics devices");
            }

            // Reached only after an exception.
            return new List<DeviceDataBundle>();
        }
    }
}
