using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Models.StageHelpers;

namespace Installer.Models.ServiceModels
{
    /// <summary>
    /// The component list of the custom installation and the entry the user acted on.
    /// </summary>
    public class ComponentListInfo
    {
        public ComponentListInfo(ICollection<IDisplayableComponent> availableComponents, IDisplayableComponent selectedComponent)
        {
            AvailableComponents = availableComponents ?? throw new ArgumentNullException(nameof(availableComponents));
            SelectedComponent = selectedComponent;
        }

        public ICollection<IDisplayableComponent> AvailableComponents { get; }

        public IDisplayableComponent SelectedComponent { get; }

        /// <summary>
        /// The entry of the selected component's group whose name is the group name; null if the
        /// group has none.
        /// </summary>
        public IDisplayableComponent GetMainComponentOfGroup() =>
            AvailableComponents.FirstOrDefault(com =>
                com.GroupName.Equals(SelectedComponent.GroupName, StringComparison.Ordinal) &&
                com.GroupName.Equals(com.Name, StringComparison.Ordinal));
    }
}
