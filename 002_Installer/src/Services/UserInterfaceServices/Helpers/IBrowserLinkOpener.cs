/*
 * Declares opening a link in a browser; the link parameter is typed as object, not string.
 */
namespace Installer.Services.UserInterfaceServices.Helpers
{
    public interface IBrowserLinkOpener
    {
        void OpenLinkInBrowser(object link);
    }
}
