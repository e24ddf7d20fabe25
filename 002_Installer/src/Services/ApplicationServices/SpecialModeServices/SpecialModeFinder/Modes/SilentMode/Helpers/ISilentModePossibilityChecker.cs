using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public interface ISilentModePossibilityChecker
    {
        /// <summary>
        /// Null or SUCCESS means the installation can go on; any other code is the reason it
        /// cannot.
        /// </summary>
        Task<WinExitCodes?> CheckPossibilityOfInstallationAsync(ICollection<DeviceDataBundle> devices);
    }
}
