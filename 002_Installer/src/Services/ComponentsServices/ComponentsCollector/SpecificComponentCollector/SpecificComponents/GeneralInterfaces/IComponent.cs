/*
 * Declares the component model: a base IComponent with display data and mutable selection flags,
 * plus optional capability interfaces for UI display, silent installation and versioning. A
 * component class can implement any mix of them.
 */
namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces
{
    public interface IComponent
    {
        string GroupName { get; }

        string Name { get; }

        string Link { get; }

        bool IsCheckboxBlocked { get; }

        /// <summary>
        /// Nullable, so a component may have no sequence value at all.
        /// </summary>
        int? Sequence { get; }

        /// <summary>
        /// Settable, unlike the display data, so the flag can be changed after the component is
        /// created.
        /// </summary>
        bool IsSubComponent { get; set; }

        bool IsSelected { get; set; }
    }

    public interface IDisplayable
    {
        bool CanDisplayOnUi();
    }

    public interface ISilentInstallable
    {
        string InstallerPath { get; }

        bool IsInstallationPossible();

        bool ExecuteInstallation();
    }

    public interface IVersionable
    {
        System.Version Version { get; }

        System.Version ExistingVersion { get; }
    }
}
