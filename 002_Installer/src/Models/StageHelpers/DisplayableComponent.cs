namespace Installer.Models.StageHelpers
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
    using IComponent = Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces.IComponent;

    /// <summary>
    /// Component safe container for MVVM.
    /// </summary>
    public class DisplayableComponent : IDisplayableComponent
    {
        /// <summary>
        /// Shown for any missing name, group, version or existing version.
        /// </summary>
        private const string DefaultText = "Unavailable";

        private string _name;
        private string _groupName;
        private string _version;
        private string _existingVersion;
        private string _link;
        private bool _isCheckboxBlocked;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayableComponent"/> class.
        /// </summary>
        /// <param name="componentDetails">Component info for displaying.</param>
        public DisplayableComponent(IComponent componentDetails)
        {
            ComponentDetails = componentDetails ?? throw new ArgumentNullException(nameof(componentDetails));
        }

        /// <summary>
        /// Gets bundled details about component.
        /// </summary>
        public IComponent ComponentDetails { get; }

        /// <summary>
        /// Gets or sets group name of component.
        /// </summary>
        public string GroupName
        {
            get
            {
                // Reloaded from ComponentDetails on every read, replacing any value the setter
                // stored; an empty group shows as "Unavailable".
                _groupName = ComponentDetails.GroupName;

                if (string.IsNullOrEmpty(_groupName) is true)
                {
                    _groupName = DefaultText;
                }

                return _groupName;
            }

            set
            {
                _groupName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets display name of component.
        /// </summary>
        public string Name
        {
            get
            {
                // Same rule as GroupName: each read reloads the component name.
                _name = ComponentDetails.Name;

                if (string.IsNullOrEmpty(_name) is true)
                {
                    _name = DefaultText;
                }

                return _name;
            }

            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets current version of component.
        /// </summary>
        public string Version
        {
            get
            {
                // Unlike Name, the result is cached: the first read stores either the version text
                // or "Unavailable", and later reads reuse it until the setter stores an empty
                // value.
                if (string.IsNullOrEmpty(_version))
                {
                    // A component that is not IVersionable, or has no version, shows
                    // "Unavailable".
                    return _version = ComponentDetails is IVersionable versionable
                        ? versionable.Version == null
                            ? DefaultText
                            : versionable.Version.ToString()
                        : DefaultText;
                }

                return _version;
            }

            set
            {
                _version = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets outdated version of component.
        /// </summary>
        public string ExistingVersion
        {
            get
            {
                // Same caching and fallback rule as Version, using ExistingVersion.
                if (string.IsNullOrEmpty(_existingVersion))
                {
                    return _existingVersion = ComponentDetails is IVersionable versionable
                        ? versionable.ExistingVersion == null
                            ? DefaultText
                            : versionable.ExistingVersion.ToString()
                        : DefaultText;
                }

                return _existingVersion;
            }

            set
            {
                _existingVersion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets HTTPS link on web component version (exe or dmg file).
        /// Optional for some components.
        /// </summary>
        public string Link
        {
            get
            {
                // Reloaded on each read; a missing link shows as empty text, not "Unavailable".
                _link = ComponentDetails.Link;
                return _link ?? string.Empty;
            }

            set
            {
                _link = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets a value telling if the component was selected to installation.
        /// </summary>
        public bool IsSelected
        {
            // Passes straight through, so a selection made in the UI is stored on the component
            // itself.
            get => ComponentDetails.IsSelected;

            set
            {
                ComponentDetails.IsSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is component checkbox blocked.
        /// </summary>
        public bool IsCheckboxBlocked
        {
            get
            {
                // Read from ComponentDetails each time; the setter only notifies and does not
                // change the component.
                _isCheckboxBlocked = ComponentDetails.IsCheckboxBlocked;
                return _isCheckboxBlocked;
            }

            set
            {
                _isCheckboxBlocked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets a value telling if the component is attached to main components.
        /// </summary>
        public bool IsSubComponent
        {
            // Like IsSelected, reads and writes go through to the component.
            get => ComponentDetails.IsSubComponent;

            set
            {
                ComponentDetails.IsSubComponent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets component display order in table.
        /// </summary>
        public int? Sequence { get; set; }

        /// <summary>
        /// Event notification interface for MVVM.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Notify method raiser.
        /// </summary>
        /// <param name="name">Property name.</param>
        protected void OnPropertyChanged([CallerMemberName] string? name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
