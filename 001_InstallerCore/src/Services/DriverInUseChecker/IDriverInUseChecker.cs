using System.Threading.Tasks;

namespace Installer.Core.Services.DriverInUseChecker
{
    /// <summary>
    ///     Used to check whether provided inf file has any device bound in the operating system
    /// </summary>
    public interface IDriverInUseChecker
    {
        /// <summary>
        ///     Estimates whether the driver matching inf file is used by devices
        /// </summary>
        /// <param name="infFilePath">Inf file path to be checked on whether it handles driver used by any/no device</param>
        public Task<bool> IsDriverInUseByAnyDeviceAsync(string infFilePath);
    }
}
