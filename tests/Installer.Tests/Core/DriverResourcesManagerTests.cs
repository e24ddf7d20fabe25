using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Services.ResourcesManagers.DriverResourcesManager;
using Installer.Core.Services.ResourcesManagers.DriverResourcesManager.SubDriverResourcesManagers;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Services.Security.TemporaryDirectorySecurityService;
using Xunit;

namespace Installer.Tests.Core
{
    public class DriverResourcesManagerTests : IDisposable
    {
        private readonly DirectoryInfo _root = Directory.CreateTempSubdirectory();

        public void Dispose() => _root.Delete(true);

        [Fact]
        public async Task DriverArchivesBesideTheProgram_AreCountedAndExtractedIntoTheTemporaryFolder()
        {
            var program = _root.CreateSubdirectory("program");
            using (var archive = ZipFile.Open(Path.Combine(program.FullName, "gfx.zip"), ZipArchiveMode.Create))
            {
                archive.CreateEntry("Graphics/igdlh64.inf");
            }

            var (manager, embedded, _) = Create(program);

            var extracted = Path.Combine(_root.FullName, "temp", "gfx");
            Assert.Equal(1, await embedded.GetResourcesAmountAsync());
            Assert.Equal(new[] { extracted }, await manager.DirectoriesWithUnzippedDriverFiles);
            Assert.True(File.Exists(Path.Combine(extracted, "Graphics", "igdlh64.inf")));
        }

        [Fact]
        public async Task UnpackedDriverFolders_AreUsedInPlace_AndArchivesStayPacked()
        {
            var program = _root.CreateSubdirectory("program");
            var driverFolder = program.CreateSubdirectory(Path.Combine("Drivers", "Graphics"));
            File.WriteAllText(Path.Combine(driverFolder.FullName, "igdmd32.dll"), string.Empty);
            ZipFile.Open(Path.Combine(program.FullName, "gfx.zip"), ZipArchiveMode.Create).Dispose();

            var (manager, _, unpacked) = Create(program);

            Assert.Equal(1, await unpacked.GetResourcesAmountAsync());
            Assert.Equal(new[] { driverFolder.FullName }, await manager.DirectoriesWithUnzippedDriverFiles);
            Assert.False(Directory.Exists(Path.Combine(_root.FullName, "temp", "gfx")));
        }

        private (DriverResourcesManager, EmbeddedDriversResourcesManager, UnpackedDriversResourcesManager) Create(DirectoryInfo program)
        {
            var folders = new FoldersStandIn(program, new DirectoryInfo(Path.Combine(_root.FullName, "temp")));
            var embedded = new EmbeddedDriversResourcesManager(folders, folders, new TempFolderManager(folders), new FileLocator(),
                new InstallationDetailsLogger(new InstallationDetailsMessageConverter()));
            var unpacked = new UnpackedDriversResourcesManager(folders, folders);
            return (new DriverResourcesManager(unpacked, embedded), embedded, unpacked);
        }

        /// <summary>
        /// Stands in for the installer and temporary-directory locators and the temp folder
        /// securing, whose classes are not in this build yet.
        /// </summary>
        private sealed class FoldersStandIn : IInstallerLocator, ITemporaryDirectoryLocator, ITempFolderSecurityService
        {
            private readonly DirectoryInfo _program;
            private readonly DirectoryInfo _temp;

            public FoldersStandIn(DirectoryInfo program, DirectoryInfo temp) => (_program, _temp) = (program, temp);

            public DirectoryInfo LocateInstallerDirectory() => _program;
            public string GetInstallerExeLocation() => _program.FullName;
            public string GetInstallerExeLocationWithFileName() => throw new NotSupportedException();
            public DirectoryInfo LocateTempDirectory() => new DirectoryInfo(_temp.FullName);
            public void StartFolderSecuring() { }
            public void StopFolderSecuring() { }
        }
    }
}
