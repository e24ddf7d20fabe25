/*
 * Tests how driver packages placed beside the program become driver folders. Archives are counted
 * by the embedded manager and extracted into a temporary subfolder named after the archive. An
 * unpacked driver folder is used where it lies and leaves archives unextracted. Each test writes
 * its files into an InstallerFolder, which the program takes as its own folder, and builds its
 * managers by hand through Create. xUnit makes a new instance per test and disposes it afterwards,
 * so every test starts with a fresh program folder and a cleared temporary folder.
 */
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
        private readonly InstallerFolder _program = new InstallerFolder();
        private readonly DirectoryInfo _temp = new TemporaryDirectoryLocator().LocateTempDirectory();

        public void Dispose()
        {
            _program.Dispose();
            // The temporary folder exists only if a test extracted something, so it is deleted
            // only when present, recursively with its extracted tree.
            if (_temp.Exists)
            {
                _temp.Delete(true);
            }
        }

        [Fact]
        public async Task DriverArchivesBesideTheProgram_AreCountedAndExtractedIntoTheTemporaryFolder()
        {
            using (var archive = ZipFile.Open(Path.Combine(_program.Path, "gfx.zip"), ZipArchiveMode.Create))
            {
                archive.CreateEntry("Graphics/igdlh64.inf");
            }

            var (manager, embedded, _) = Create();

            // Extraction is expected in a subfolder named after the archive without its extension,
            // so gfx.zip becomes <temp>/gfx, and the entry keeps its inner Graphics path.
            var extracted = Path.Combine(_temp.FullName, "gfx");
            Assert.Equal(1, await embedded.GetResourcesAmountAsync());
            Assert.Equal(new[] { extracted }, await manager.DirectoriesWithUnzippedDriverFiles);
            Assert.True(File.Exists(Path.Combine(extracted, "Graphics", "igdlh64.inf")));
        }

        [Fact]
        public async Task UnpackedDriverFolders_AreUsedInPlace_AndArchivesStayPacked()
        {
            var driverFolder = Directory.CreateDirectory(Path.Combine(_program.Path, "Drivers", "Graphics"));
            File.WriteAllText(Path.Combine(driverFolder.FullName, "igdmd32.dll"), string.Empty);
            // This archive is empty: it is opened in create mode and disposed at once. With the
            // unpacked folder present it is expected to stay unextracted.
            ZipFile.Open(Path.Combine(_program.Path, "gfx.zip"), ZipArchiveMode.Create).Dispose();

            var (manager, _, unpacked) = Create();

            Assert.Equal(1, await unpacked.GetResourcesAmountAsync());
            Assert.Equal(new[] { driverFolder.FullName }, await manager.DirectoriesWithUnzippedDriverFiles);
            Assert.False(Directory.Exists(Path.Combine(_temp.FullName, "gfx")));
        }

        /// <summary>
        /// Wires the two sub-managers with concrete services rather than the container. It returns
        /// them beside the DriverResourcesManager so tests can ask each one for its count.
        /// </summary>
        private static (DriverResourcesManager, EmbeddedDriversResourcesManager, UnpackedDriversResourcesManager) Create()
        {
            var installerLocator = new InstallerLocator();
            var temporaryDirectoryLocator = new TemporaryDirectoryLocator();
            var embedded = new EmbeddedDriversResourcesManager(installerLocator, new TempFolderSecurityService(temporaryDirectoryLocator),
                new TempFolderManager(temporaryDirectoryLocator), new FileLocator(),
                new InstallationDetailsLogger(new InstallationDetailsMessageConverter()));
            var unpacked = new UnpackedDriversResourcesManager(installerLocator, new TempFolderSecurityService(temporaryDirectoryLocator));
            return (new DriverResourcesManager(unpacked, embedded), embedded, unpacked);
        }
    }
}
