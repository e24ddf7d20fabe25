using System;
using System.Linq;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.ManufacturerDefiner
{
    public class ManufacturerDefiner : IManufacturerDefiner
    {
        /// <summary>
        /// The same names as for INF providers, ignoring case; false for a null manufacturer.
        /// </summary>
        public bool IsIntelManufacturer(string manufacturer)
        {
            return Constants.IntelManufacturerPossibleNames.Any(n => n.Equals(manufacturer, StringComparison.OrdinalIgnoreCase));
        }
    }
}
