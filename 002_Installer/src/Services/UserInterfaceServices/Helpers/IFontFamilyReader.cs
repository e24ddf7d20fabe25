/*
 * Declares a lookup of the WPF FontFamily that matches a culture font code.
 */
using Installer.Core.Models;
using System.Windows.Media;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public interface IFontFamilyReader
    {
        FontFamily GetCurrentCultureFontFamily(string cultureFontCode);
    }
}
