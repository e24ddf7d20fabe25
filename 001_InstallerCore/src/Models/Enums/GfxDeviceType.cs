/*
 * Graphics device kinds; Unknown is zero, so it is the default.
 */
namespace Installer.Core.Models.Enums
{
    public enum GfxDeviceType
    {
        Unknown,
        Discrete,
        Integrated,

    }
}
