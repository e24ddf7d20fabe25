/*
 * Yields RegistryKeyBundle entries read for a device's driver, which is described by a
 * DriverDataBundle.
 */
using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.RegistryKeysServices
{
    public interface IInfFileRegistryKeyReader
    {
        IEnumerable<RegistryKeyBundle> ReadAddRegistryKeysForDevice(DriverDataBundle driverDataBundle);
    }
}
