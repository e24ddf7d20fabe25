/*
 * Checks how extra components are found, shown and chosen. A helper fills an Extras folder with a
 * package and an optional versioned executable, and the shared parser is given switches. The
 * component collector, the visibility and install checks, the sorter and the install collector are
 * then resolved from the shared container and asserted on. Each test parses its own command line
 * first, because services resolved later read the parsed switches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker.Checkers;
using Installer.Services.ComponentsServices.ComponentsInstaller.Helpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter;
using Xunit;

namespace Installer.Tests.Program
{
    /// <summary>
    /// Here msi.dll and the registry are absent: no package (.msi) can be read, so the data-collection
    /// component and the command center are never offered, and nothing counts as installed. The
    /// support assistant's version is read from its file (on Linux, from assembly metadata).
    /// </summary>
    public class ExtraComponentsTests
    {
        private static T Resolve<T>() => ContainerConfig.Container.Resolve<T>();

        /// <summary>
        /// Services resolved after this call read the switches it parses. With no arguments they
        /// fall back to their defaults.
        /// </summary>
        private static void Parse(params string[] args)
        {
            var argsParserService = Resolve<IArgsParserService>();
            argsParserService.RawArgs = args;
            argsParserService.ParseResult();
        }

        /// <summary>
        /// Puts the support assistant's installer in the Extras folder, beside a package; a null
        /// version gives a file with no version in it.
        /// </summary>
        private static void PutExtras(string installerFolder, string version)
        {
            // CreateDirectory returns the folder even when it already exists, and FullName gives
            // its absolute path.
            var extras = Directory.CreateDirectory(Path.Combine(installerFolder, "Extras")).FullName;
            // The file's text is not a real package, so nothing can be read from it.
            File.WriteAllText(Path.Combine(extras, "package.msi"), "not a package");
            var exePath = Path.Combine(extras, Constants.IdsaFileName);
            if (version is null)
            {
                File.WriteAllText(exePath, "no version");
                return;
            }

            var assembly = new PersistedAssemblyBuilder(new AssemblyName("Setup") { Version = Version.Parse(version) }, typeof(object).Assembly);
            // Defines the module the saved assembly contains.
            assembly.DefineDynamicModule("Setup");
            // Writes it under the support assistant's file name, so the version read back is the
            // one passed in.
            assembly.Save(exePath);
        }

        [Theory]
        [InlineData(false, null)]
        [InlineData(true, null)]
        [InlineData(true, "2.3.4.5")]
        public void TheSupportAssistantIsOffered_WhenBesideTheProgram_AndInstallableWhenItsVersionReads(bool present, string version)
        {
            using var folder = new InstallerFolder();
            if (present)
            {
                PutExtras(folder.Path, version);
            }

            // Parsing nothing resets any switches a previous test set.
            Parse();
            var components = Resolve<ISpecificComponentCollector>().GetSpecificComponents();

            // The gfx blank component comes first and the support assistant is the only other one,
            // so the count is 2 when its file is present and 1 otherwise.
            Assert.IsAssignableFrom<IGfxBlankComponent>(components.First());
            var idsa = components.OfType<IIdsaComponent>().SingleOrDefault();
            Assert.Equal(present ? 2 : 1, components.Count);
            Assert.Equal(present, idsa is not null);
            // The version reads back as the same string, and it is null when the file holds none.
            Assert.Equal(version, idsa?.Version?.ToString());
            // Installation and display on the UI are both possible only when a version was read. A
            // missing component counts as false.
            Assert.Equal(version is not null, idsa?.IsInstallationPossible() ?? false);
            Assert.Equal(version is not null, idsa?.CanDisplayOnUi() ?? false);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false, "--noExtras")]
        [InlineData(false, "-s")]
        [InlineData(false, "-f")]
        public void TheDataCollectionComponentIsRefused_UnderNoExtrasAndTheSilentSwitches(bool allowed, params string[] args)
        {
            // With no switch the data-collection component is allowed, while --noExtras, -s and -f
            // each refuse it.
            Parse(args);

            Assert.Equal(allowed, Resolve<IDependingOnCmdSwitchesChecker>().IsComponentVisible());
            // Visibility and install possibility must agree in every row.
            Assert.Equal(allowed, Resolve<IIdcaInstallDependingOnCmdSwitchesDefiner>().IsPossible());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheListIsSortedBySequence_GroupedUnderEachMainComponent_AndPreselected(bool consent)
        {
            // The consent flag decides whether idca ends up preselected.
            Resolve<IIdcaConsentApprovalLocalDefiner>().IsLocalConsentAccepted = consent;
            IComponent gfx = Resolve<IGfxBlankComponent>(), idsa = Resolve<IIdsaComponent>();
            IComponent igcc = Resolve<IIgccNextComponent>(), idca = Resolve<IIdcaComponent>();
            // Its own selection is set opposite to the consent, so the asserted selection shows
            // that the consent decides.
            idca.IsSelected = !consent;
            // The input order is the exact reverse of the expected order, so the sorter has to
            // move every item.
            var list = new[] { idca, idsa, igcc, gfx }.Select(c => (IDisplayableComponent)new DisplayableComponent(c)).ToList();

            var sorted = Resolve<IDisplayableComponentsSorter>().Sort(list);
            // The flag is cleared before asserting, so a failed assert cannot leave consent set
            // for later tests.
            Resolve<IIdcaConsentApprovalLocalDefiner>().IsLocalConsentAccepted = null;

            Assert.Equal(new[] { gfx, igcc, idsa, idca }, sorted.Select(c => c.ComponentDetails));
            // idsa follows igcc and is the only sub-component. gfx, igcc and idca are main
            // entries.
            Assert.Equal(new[] { false, false, true, false }, sorted.Select(c => c.IsSubComponent));
            // The first three are preselected, and idca is selected exactly when consent was
            // accepted.
            Assert.Equal(new[] { true, true, true, consent }, sorted.Select(c => c.IsSelected));
        }

        [Theory]
        [InlineData(true, "-s")]
        [InlineData(false, "-s", "--noExtras")]
        public void TheComponentsToInstall_HonourNoExtras(bool installed, params string[] args)
        {
            using var folder = new InstallerFolder();
            // A versioned file makes the support assistant installable, so only the switches
            // decide the outcome.
            PutExtras(folder.Path, "2.3.4.5");
            Parse(args);

            // The install collector picks what to install from all the specific components found.
            var toInstall = Resolve<IInstallComponentsCollector>().Collect(Resolve<ISpecificComponentCollector>().GetSpecificComponents());

            Assert.Equal(installed ? 1 : 0, toInstall.OfType<IIdsaComponent>().Count());
            // Everything collected is the support assistant, so the gfx blank component is not
            // among them.
            Assert.Equal(toInstall.Count, toInstall.OfType<IIdsaComponent>().Count());
        }

        [Fact]
        public async Task TheContainersVariantOffersNoExtras()
        {
            using var folder = new InstallerFolder();
            PutExtras(folder.Path, "2.3.4.5");
            Parse("-s");

            // Even with a versioned support assistant in Extras and -s parsed, the available
            // extras come back empty.
            Assert.Empty(await Resolve<IComponentsCollector>().AvailableExtras);
        }
    }
}
