/*
 * Describes the component that heads the extras list, starts selected and cannot be toggled. Its
 * versions come from the first entry that the device bundle collector reports. ExistingVersion
 * reads the version of the INF the device currently uses, and Version reads the version of the
 * matching installer INF. Both are null when no device is reported or when the relevant INF is
 * missing.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Linq;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents
{
    public sealed class GfxBlankComponent : IGfxBlankComponent
    {
        private readonly IDeviceBundleCollector _deviceBundleCollector;

        public GfxBlankComponent(
            IDeviceBundleCollector deviceBundleCollector)
        {
            _deviceBundleCollector = deviceBundleCollector;
        }

        public bool IsSelected { get; set; } = true;

        public string GroupName => Lang.InventedName_IntelGraphicsDriverLabel;

        public string Name => Lang.InventedName_IntelGraphicsDriverLabel;

        public string Link => null;

        public bool IsCheckboxBlocked => true;

        public int? Sequence => 0;

        public bool IsSubComponent { get; set; }

        /// <summary>
        /// Each read blocks the calling thread on the collector's task; nothing is cached in this
        /// class.
        /// </summary>
        public Version ExistingVersion
            => _deviceBundleCollector.DisplayAndOtherDevicesSupportedByInstaller.GetAwaiter().GetResult()
                .FirstOrDefault()?.InfUsedByDevice?.Version;

        public Version Version
            => _deviceBundleCollector.DisplayAndOtherDevicesSupportedByInstaller.GetAwaiter().GetResult()
            .FirstOrDefault()?.MatchingInstallerInf?.Version;
    }
}
