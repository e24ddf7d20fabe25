/*
 * Exposes the installer's version as a read-only System.Version value.
 */
using System;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.Helpers
{
    public interface IInstallerVersionDefiner
    {
        Version InstallerVersion { get; }
    }
}
