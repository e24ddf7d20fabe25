/*
 * Renders device bundles as an indented text block for the log. It writes the header and an
 * opening brace, then each bundle's device name, instance path, driver in use and matching
 * installer INF, then a closing brace. Any exception, including one for a null list, is logged and
 * turned into an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Installer.Core.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DeviceBundleCollector
{
    public class DeviceBundleDetailsPreparer : IDeviceBundleDetailsPreparer
    {
        public string PrepareDetailedInfoAboutDeviceBundles(IEnumerable<DeviceDataBundle> deviceBundles, string header)
        {
            try
            {
                // Thrown inside the try, so a null list ends in the catch and the method returns
                // an empty string.
                if (deviceBundles == null)
                {
                    throw new ArgumentNullException(nameof(deviceBundles));
                }

                var sb = new StringBuilder();

                sb.AppendLine();
                sb.Append(header);
                sb.Append('{');

                // "EMPTY" is printed only when the sequence has no items at all. Any and the loop
                // below each enumerate the sequence, so a lazy sequence runs twice.
                if (!deviceBundles.Any())
                {
                    sb.AppendLine("  EMPTY");
                }

                // Null bundles and bundles without a device are skipped. A list made only of those
                // prints its braces with nothing between them and no "EMPTY".
                foreach (var bundle in deviceBundles.Where(b => b?.Device != null))
                {
                    sb.AppendLine();
                    sb.AppendLine("  {");
                    sb.AppendLine("    Device detected: " + (bundle.Device.DisplayName ?? "NULL"));
                    sb.AppendLine("    Device Instance Path: " + (bundle.Device.DeviceInstancePath ?? "NULL"));
                    sb.AppendLine("    Driver in use: " + Describe(bundle.InfUsedByDevice));
                    sb.AppendLine("    Matching installer driver: " + Describe(bundle.MatchingInstallerInf));
                    sb.Append("  }");
                }

                sb.Append('}');

                return sb.ToString();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while preparing detailed info about device bundles.");
            }
            return string.Empty;
        }

        /// <summary>
        /// Gives "path (version)". A null INF gives "NULL", and a null path or version shows "NULL"
        /// in its place.
        /// </summary>
        private static string Describe(IInfFile infFile) =>
            infFile == null ? "NULL" : $"{infFile.InfFilePath ?? "NULL"} ({infFile.Version?.ToString() ?? "NULL"})";
    }
}
