/*
 * Divides by 1024 twice in floating point, so 1,572,864 bytes gives 1.5.
 */
namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers
{
    public class BytesToMegaBytesConverter : IBytesToMegaBytesConverter
    {
        public double ConvertBytesToMegabytes(long bytes) => bytes / 1024d / 1024d;
    }
}
