using System;
using Installer.Core.Services.Locators.MupFileLocator;

namespace Installer.Core.Services.MupHelpers.MupFileExistenceChecker
{
    public class MupFileExistenceChecker : IMupFileExistenceChecker
    {
        private readonly IMupFileLocator _mupFileLocator;

        public MupFileExistenceChecker(IMupFileLocator mupFileLocator)
        {
            _mupFileLocator = mupFileLocator ?? throw new ArgumentNullException(nameof(mupFileLocator));
        }

        public bool MupFileExists => !string.IsNullOrEmpty(_mupFileLocator.Locate());
    }
}
