using Installer.Core.WindowsApi.SetupApi;
using System;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers
{
    public partial class InfFileInfoSet
    {
        /// <summary>
        /// Closes the handle. A later read of InfHandle opens the file again.
        /// </summary>
        private void Release()
        {
            if (_infHandle != IntPtr.Zero)
            {
                SetupApi.CloseInfFile(_infHandle);
                _infHandle = IntPtr.Zero;
            }

            _disposedValue = true;
        }
    }
}
