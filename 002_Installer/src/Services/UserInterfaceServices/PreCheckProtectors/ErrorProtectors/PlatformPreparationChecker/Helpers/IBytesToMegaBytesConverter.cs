/*
 * Declares converting a byte count, given as a long, to megabytes as a double.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public interface IBytesToMegaBytesConverter
    {
        double ConvertBytesToMegabytes(long bytes);
    }
}
