/*
 * StartUpMode is nullable, so callers must handle a missing startup type.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.ApplicationServices.AppStartupDefiner
{
    public interface IAppStartupTypeDefiner
    {
        StartUpType? StartUpMode { get; }
    }
}
