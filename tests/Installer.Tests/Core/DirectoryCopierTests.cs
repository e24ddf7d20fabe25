/*
 * Checks that the directory copier from the shared container copies a one-file folder into a
 * target that does not exist yet, returning true and producing the copied file.
 */
using System.IO;
using Autofac;
using Installer.Core.Services.DirectoryCopier;
using Xunit;

namespace Installer.Tests.Core
{
    public class DirectoryCopierTests
    {
        [Fact]
        public void Copy_IntoAFolderNotYetMade_CreatesItAndCopiesTheFiles()
        {
            using var folder = new InstallerFolder();
            var source = Directory.CreateDirectory(Path.Combine(folder.Path, "source"));
            File.WriteAllText(Path.Combine(source.FullName, "driver.inf"), "x");
            // Only a DirectoryInfo is made here and the folder itself is never created, so Copy
            // has to create it.
            var target = new DirectoryInfo(Path.Combine(folder.Path, "target"));

            Assert.True(ContainerConfig.Container.Resolve<IDirectoryCopier>().Copy(source, target, true));
            Assert.True(File.Exists(Path.Combine(target.FullName, "driver.inf")));
        }
    }
}
