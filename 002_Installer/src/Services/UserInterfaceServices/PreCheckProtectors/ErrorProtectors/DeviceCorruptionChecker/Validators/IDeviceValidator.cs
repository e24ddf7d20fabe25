/*
 * Declares one device validator: an asynchronous corruption check and the DeviceCorruptionType it
 * covers, so several validators can each cover one kind of corruption.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker.Validators
{
    public interface IDeviceValidator
    {
        Task<bool> IsDeviceCorruptedAsync();

        DeviceCorruptionType DeviceCorruptionType { get; }
    }
}
