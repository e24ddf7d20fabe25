/*
 * ComponentDetails is the only read-only member. Names, versions, link, the three flags and the
 * nullable Sequence can all be set, and INotifyPropertyChanged lets bound views observe those
 * changes.
 */
using System.ComponentModel;
using IComponent = Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces.IComponent;

namespace Installer.Models.StageHelpers
{
    /// <summary>
    /// A component as the custom-installation list shows it.
    /// </summary>
    public interface IDisplayableComponent : INotifyPropertyChanged
    {
        IComponent ComponentDetails { get; }

        string GroupName { get; set; }

        string Name { get; set; }

        string Version { get; set; }

        string ExistingVersion { get; set; }

        string Link { get; set; }

        bool IsSelected { get; set; }

        bool IsCheckboxBlocked { get; set; }

        bool IsSubComponent { get; set; }

        int? Sequence { get; set; }
    }
}
