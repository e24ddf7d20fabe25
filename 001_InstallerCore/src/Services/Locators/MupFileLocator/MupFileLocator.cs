using System;
using System.IO;
using System.Linq;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;

namespace Installer.Core.Services.Locators.MupFileLocator
{
    /// <summary>
    /// Gives an executable from the MUP folder beside the installer or from a folder directly below
    /// it.
    /// </summary>
    public class MupFileLocator : IMupFileLocator
    {
        private const string MupSubDirectory = "MUP";
        private readonly IInstallerLocator _installerLocator;
        private readonly IFileLocator _fileLocator;

        public MupFileLocator(IInstallerLocator installerLocator, IFileLocator fileLocator)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
        }

        public string Locate()
        {
            var installerDirectory = _installerLocator.GetInstallerExeLocation();
            if (installerDirectory == null)
            {
                return null;
            }

            var mupDirectory = Path.Combine(installerDirectory, MupSubDirectory);
            return Directory.Exists(mupDirectory)
                ? _fileLocator.GetFiles(mupDirectory, "*" + Constants.ExeExtension, 1).FirstOrDefault()
                : null;
        }
    }
}
