/*
 * Declares the aggregate warning check, which asynchronously returns the protectors whose
 * protection is broken for the devices to install.
 */
using Installer.Core.Models;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector
{
    public interface IWarningPreInstallationProtector
    {
        Task<ICollection<IWarningPreInstallProtector>> GetBrokenProtectorsAsync(ICollection<DeviceDataBundle> devicesToInstall);
    }
}
