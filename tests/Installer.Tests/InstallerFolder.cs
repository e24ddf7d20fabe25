using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Installer.Tests
{
    /// <summary>
    /// An empty folder made the application's base folder, which the program takes for the
    /// installer's folder; the tests run one at a time, so none sees another's folder.
    /// </summary>
    public sealed class InstallerFolder : IDisposable
    {
        private const string BaseDirectoryKey = "APP_CONTEXT_BASE_DIRECTORY";
        private readonly object _previous = AppContext.GetData(BaseDirectoryKey);

        public InstallerFolder()
        {
            Path = Directory.CreateTempSubdirectory().FullName;
            AppContext.SetData(BaseDirectoryKey, Path + System.IO.Path.DirectorySeparatorChar);
        }

        public string Path { get; }

        public void Dispose()
        {
            AppContext.SetData(BaseDirectoryKey, _previous);
            Directory.Delete(Path, true);
        }
    }
}
