/*
 * Formats a sequence of devices into one multi-line text block for logging. The block is the
 * header and an opening brace, then one indented, brace-wrapped block per non-null device listing
 * its display name, version, instance path and manufacturer, then a closing brace. Any failure,
 * including a null sequence, is logged and yields an empty string instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    public class DeviceDetailsPreparer : IDeviceDetailsPreparer
    {
        public string PrepareDetailedInfoAboutDevices(IEnumerable<IDevice> devices, string header)
        {
            try
            {
                // A null sequence is thrown here only to be caught below, so callers get
                // string.Empty rather than an exception.
                if (devices == null)
                {
                    throw new ArgumentNullException(nameof(devices));
                }

                var sb = new StringBuilder();

                sb.AppendLine();
                sb.Append(value: header);
                // The header gets no line break, so the opening brace sits on the header's own
                // line.
                sb.Append(value: '{');

                if (!devices.Any())
                {
                    // For an empty sequence with header "Devices:" the result is a newline,
                    // "Devices:{  EMPTY", a newline and "}".
                    sb.AppendLine("  EMPTY");
                }

                foreach (var device in devices)
                {
                    // Null entries are skipped without any marker, so they leave no trace in the
                    // output.
                    if (device != null)
                    {
                        sb.AppendLine();
                        sb.Append("  {");
                        sb.AppendLine();

                        sb.AppendLine("    Device detected: " + (device.DisplayName ?? "NULL"));
                        sb.AppendLine("    Version: " + (device.Version ?? "NULL"));
                        sb.AppendLine("    Device Instance Path: " + (device.DeviceInstancePath ?? "NULL"));
                        sb.AppendLine("    Device manufacturer: " + (device.Manufacturer ?? "NULL"));

                        sb.Append("  }");
                    }
                }

                sb.Append('}');
                
                return sb.ToString();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while preparing detailed info about devices.");
            }
            return string.Empty;
        }
    }
}
