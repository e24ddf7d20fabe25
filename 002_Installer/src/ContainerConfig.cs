/*
 * Builds the Autofac dependency-injection container for the installer and exposes it through a
 * lazily created static property. Configure runs six registration passes over one builder in a
 * fixed order. First come scans of the main and core assemblies that match types to interfaces by
 * name. Next come scans that gather every implementation of a given contract, then explicit
 * single-instance registrations, and finally a few overrides. Autofac resolves a single service to
 * the last registration made for it, while an IEnumerable of that service yields every
 * registration, so the later passes take precedence for the services they name.
 */
using System;
using System.Linq;

using System.Reflection;

using Autofac;

using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.Collectors.DriverCollector;
using Installer.Core.Services.Collectors.LanguageCollector;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppXPackageCollector;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors;

using Installer.Core.Services.LoggingServices;

using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Services.Security.TemporaryDirectorySecurityService;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors;

using Installer.Services.ApplicationServices.AppStartupPreparer;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers;

using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.Creators;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;

using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker.Validators;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Creators;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters;

using Installer.Core.Services.Readers.AdvertsReader;
using Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector.Selectors;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector.Selectors;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes;

using IInfMediaLoader = Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader.Loaders.IMediaLoader;
using IInfDisplayLoader = Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.DisplayInfFileLoader.Loaders.IDisplayLoader;
using IInfBaseLoader = Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders.IBaseLoader;
using IInfLoader = Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.ILoader;
using IDeviceMediaLoader = Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.MediaDeviceLoader.Loaders.IMediaLoader;
using IDeviceDisplayLoader = Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.DisplayDeviceLoader.Loaders.IDisplayLoader;
using IDeviceBaseLoader = Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders.IBaseLoader;
using IDeviceLoader = Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.ILoader;

namespace Installer
{
    /// <summary>
    /// Static holder for the one container the application resolves services from; the extension
    /// methods below are private and only Configure calls them.
    /// </summary>
    public static class ContainerConfig
    {
        /// <summary>
        /// Cached container; stays null until Container is first read.
        /// </summary>
        private static IContainer _container;
        /// <summary>
        /// Builds the container through Configure on first access and returns the same instance on
        /// every later read.
        /// </summary>
        public static IContainer Container => _container ??= Configure();

        private static IContainer Configure()
        {
            var containerBuilder = new ContainerBuilder();


            // The order of these passes matters: registrations made later become the default for a
            // single resolution of the same service, so the explicit passes must follow the scans.
            containerBuilder.SetInstallerServices();
            containerBuilder.SetInstallerCoreServices();
            containerBuilder.SetInstallerExtraServices();
            containerBuilder.SetInstallerCoreExtraServices();
            // Runs after the scans so these singleton registrations replace the per-resolution
            // ones the name-convention scans made for the same interfaces.
            containerBuilder.SetSingleInstances();
            // Must stay last: its registrations become the defaults for
            // IComponentsDescriptionCreator, IComponentsCollector and IAdvertsImagesReader, ahead
            // of anything registered above.
            containerBuilder.OverrideServices();

            return containerBuilder.Build();
        }

        private static void SetInstallerServices(this ContainerBuilder containerBuilder) =>
            containerBuilder.RegisterAssemblyTypes(typeof(ContainerConfig).Assembly)
                .Where(t =>
                    t.FullName?.Contains("Installer.Services.", StringComparison.OrdinalIgnoreCase) ?? false)
                .Where(t => t.GetInterface("I" + t.Name) != null)
                .As(t => t.GetInterfaces().First(i =>
                    i.Name.Equals("I" + t.Name, StringComparison.OrdinalIgnoreCase)));

        /// <summary>
        /// Same naming convention as SetInstallerServices, applied to the assembly that holds
        /// Installer.Core.Constants and filtered on "Installer.Core." in the full name.
        /// </summary>
        private static void SetInstallerCoreServices(this ContainerBuilder containerBuilder) =>
            containerBuilder.RegisterAssemblyTypes(typeof(Installer.Core.Constants).Assembly)
                .Where(t =>
                    t.FullName?.Contains("Installer.Core.", StringComparison.OrdinalIgnoreCase) ?? false)
                .Where(t => t.GetInterface("I" + t.Name) != null)
                .As(t => t.GetInterfaces().First(i =>
                    i.Name.Equals("I" + t.Name, StringComparison.OrdinalIgnoreCase)));

        /// <summary>
        /// Registers fixed types as singletons, so every consumer in the container shares one
        /// instance of each for the container's lifetime.
        /// </summary>
        private static void SetSingleInstances(this ContainerBuilder containerBuilder)
        {
            // As<T> exposes the type under only the named interface.
            containerBuilder.RegisterType<DevicesCollector>().As<IDevicesCollector>().SingleInstance();
            // AsImplementedInterfaces exposes the type under each interface it implements, and all
            // of them share the same singleton instance.
            containerBuilder.RegisterType<DriverStoreDriverCollector>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<InstallerDriverCollector>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<DeviceBundleCollector>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<InstallationDetailsLogger>().As<IInstallationDetailsLogger>().SingleInstance();
            containerBuilder.RegisterType<ArgsParserService>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<LanguageCollector>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<AdvertsFactsReader>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<AdvertsImagesReader>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<TempFolderManager>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<TempFolderSecurityService>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<AppXPackageCollector>().AsImplementedInterfaces().SingleInstance();
            // Fully qualified because ComponentsCollector is also the name of an imported
            // namespace. This registration is the default for IComponentsCollector only until
            // OverrideServices registers a later one.
            containerBuilder.RegisterType<Installer.Services.ComponentsServices.ComponentsCollector.ComponentsCollector>().As<IComponentsCollector>().SingleInstance();
            containerBuilder.RegisterType<IdcaConsentApprovalLocalDefiner>().AsImplementedInterfaces().SingleInstance();
            containerBuilder.RegisterType<InstallationStatusInformer>().As<IInstallationStatusInformer>().SingleInstance();
        }

        /// <summary>
        /// Registers replacement implementations with Autofac's default per-resolution lifetime.
        /// Because they come last, a constructor parameter of these interfaces receives them, while
        /// the earlier registrations stay reachable through IEnumerable.
        /// </summary>
        private static void OverrideServices(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<ComponentsDescriptionCreatorIgccOnly>().As<IComponentsDescriptionCreator>();
            // After this line, IComponentsCollector resolves to a new ComponentsCollectorIgccOnly
            // on each resolution rather than the shared ComponentsCollector registered in
            // SetSingleInstances.
            containerBuilder.RegisterType<ComponentsCollectorIgccOnly>().As<IComponentsCollector>();
            // A consumer of IAdvertsImagesReader gets EmptyAdvertsImagesReader rather than the
            // AdvertsImagesReader singleton; that singleton still serves any other interface it
            // implements.
            containerBuilder.RegisterType<EmptyAdvertsImagesReader>().As<IAdvertsImagesReader>();
        }

        /// <summary>
        /// Each block gathers every type in the main assembly that implements one contract,
        /// directly or through an inherited interface, and registers it as that contract. A
        /// consumer taking an IEnumerable of the contract therefore receives all of them, for
        /// example every IDriverSelector. A new implementation is picked up by the scan without any
        /// change here.
        /// </summary>
        private static void SetInstallerExtraServices(this ContainerBuilder containerBuilder)
        {
            // Every block below scans this same assembly; types from the core assembly are handled
            // in SetInstallerCoreExtraServices.
            var assembly = typeof(ContainerConfig).Assembly;
            // These registrations sit alongside any made by the name-convention scan for the same
            // type, so a class can be reachable both as its own I-prefixed interface and as this
            // shared contract.
            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDriverSelector)))
                .As<IDriverSelector>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IMessageSelector)))
                .As<IMessageSelector>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IOpsExecutor)))
                .As<IOpsExecutor>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDeviceSelector)))
                .As<IDeviceSelector>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IStartupOperation)))
                .As<IStartupOperation>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IMode)) && !t.IsInterface && !t.IsAbstract)
                .As<IMode>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IExceptionViewable)))
                .As<IExceptionViewable>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IComponentCreator)))
                .As<IComponentCreator>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IComponentEntryCreator)))
                .As<IComponentEntryCreator>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(ISorter)))
                .As<ISorter>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IGeneralPreOperation)))
                .As<IGeneralPreOperation>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(ISetter))).As<ISetter>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IConsentCreator)))
                .As<IConsentCreator>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(ICopier)))
                .As<ICopier>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IPlatformValidator)))
                .As<IPlatformValidator>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDeviceValidator)))
                .As<IDeviceValidator>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IPreInstallSilentModeChecker)))
                .As<IPreInstallSilentModeChecker>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IWarningPreInstallProtector)))
                .As<IWarningPreInstallProtector>();
        }

        /// <summary>
        /// Same gathering pattern as SetInstallerExtraServices, but over the core assembly's parser
        /// checkers, selectors and loaders.
        /// </summary>
        private static void SetInstallerCoreExtraServices(this ContainerBuilder containerBuilder)
        {
            // Installer.Core.Constants serves only to locate the core assembly.
            var assembly = typeof(Installer.Core.Constants).Assembly;
            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(ICustomParserChecker)))
                .As<ICustomParserChecker>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(ICustomSelector)))
                .As<ICustomSelector>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IClassSelector)))
                .As<IClassSelector>();

            // The Inf and Device aliases tell apart interfaces that share names such as
            // IMediaLoader and IDisplayLoader across different namespaces; each alias is
            // registered as its own contract.
            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IInfMediaLoader)))
                .As<IInfMediaLoader>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IInfDisplayLoader)))
                .As<IInfDisplayLoader>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IInfBaseLoader)))
                .As<IInfBaseLoader>();

            // IInfLoader is a separate contract from the media, display and base loader
            // interfaces. A type implementing several of them is registered once per matching
            // block, under each contract.
            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IInfLoader)))
                .As<IInfLoader>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDeviceMediaLoader)))
                .As<IDeviceMediaLoader>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDeviceDisplayLoader)))
                .As<IDeviceDisplayLoader>();

            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDeviceBaseLoader)))
                .As<IDeviceBaseLoader>();

            // A type implementing IDeviceLoader becomes one of the IEnumerable<IDeviceLoader>
            // entries, while resolving a single IDeviceLoader returns whichever implementation was
            // registered last.
            containerBuilder.RegisterAssemblyTypes(assembly)
                .Where(t => t.GetInterfaces().Contains(typeof(IDeviceLoader)))
                .As<IDeviceLoader>();
        }
    }
}
