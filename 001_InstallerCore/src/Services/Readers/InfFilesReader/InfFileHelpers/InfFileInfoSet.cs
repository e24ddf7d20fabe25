/*
 * Holds a SetupApi handle to one INF file. The constructor opens the handle from the file's path,
 * and the InfHandle getter reopens it on demand. Disposal is guarded by the Disposed flag, so
 * Release runs once whether Dispose or the finalizer triggers it.
 */
using Installer.Core.WindowsApi.SetupApi;
using System;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers
{
    public partial class InfFileInfoSet : IDisposable
    {
        private IntPtr _infHandle;
        private bool _disposedValue;

        public InfFileInfoSet(string infFilePath)
        {
            InfFilePath = infFilePath;
            InfHandle = SetupApi.OpenInfFile(InfFilePath);
        }

        public string InfFilePath { get; }
        public IntPtr InfHandle
        {
            get
            {
                if (_disposedValue
                    || _infHandle == IntPtr.Zero)
                {
                    // A zero handle, or one flagged by _disposedValue, is replaced by a fresh open
                    // of InfFilePath. Readers can therefore keep using InfHandle after the stored
                    // handle has been cleared.
                    _infHandle = SetupApi.OpenInfFile(InfFilePath);
                    _disposedValue = false;
                }

                return _infHandle;
            }
            set => _infHandle = value;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Release has already run at this point, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        public bool Disposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // Release closes only the unmanaged INF handle, so the finalizer, which passes false,
            // runs it too.
            if (!Disposed)
            {
                Disposed = true;
                Release();
            }
        }

        ~InfFileInfoSet()
        {
            Dispose(disposing: false);
        }
    }
}
