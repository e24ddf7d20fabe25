/*
 * Checks a raw manufacturer string and answers whether it counts as Intel.
 */
namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.ManufacturerDefiner
{
    public interface IManufacturerDefiner
    {
        bool IsIntelManufacturer(string manufacturer);
    }
}
