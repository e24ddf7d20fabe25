/*
 * Declares the overall check of whether IgccNext installation is possible for an installer path;
 * unlike the Idca and Idsa checks, it is asynchronous.
 */
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker
{
    public interface IIgccNextInstallPossibilityChecker
    {
        Task<bool> IsIgccNextInstallationPossibleAsync(string installerPath);
    }
}
