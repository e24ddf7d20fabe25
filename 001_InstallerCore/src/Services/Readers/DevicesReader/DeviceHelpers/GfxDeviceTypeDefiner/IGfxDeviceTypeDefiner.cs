/*
 * Classifies a device into a GfxDeviceType value from the data an IDevice exposes.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.GfxDeviceTypeDefiner
{
    public interface IGfxDeviceTypeDefiner
    {
        GfxDeviceType Define(IDevice device);
    }
}
