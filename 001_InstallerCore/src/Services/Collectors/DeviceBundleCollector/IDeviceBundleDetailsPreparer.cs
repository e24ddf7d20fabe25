using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DeviceBundleCollector
{
    /// <summary>
    /// Only formats text for the log. The header goes into the returned string together with the
    /// bundles, and callers print it themselves.
    /// </summary>
    public interface IDeviceBundleDetailsPreparer
    {
        /// <summary>
        ///     Prepares detailed data about devices in order to be logged
        /// </summary>
        /// <param name="deviceBundles">Collection of device bundles that hold data about device matching matching latest driver</param>
        /// <param name="header">Header describing device bundles for provided configuration</param>
        /// <returns>Prepared data represented as a readymade string that can be printed out</returns>
        string PrepareDetailedInfoAboutDeviceBundles(IEnumerable<DeviceDataBundle> deviceBundles, string header);
    }
}
