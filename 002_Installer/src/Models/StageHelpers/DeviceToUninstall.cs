namespace Installer.Models.StageHelpers
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Core.Models;

    /// <summary>
    /// Helper for viewing and uninstalling external device.
    /// </summary>
    public class DeviceToUninstall : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards.
        /// </summary>
        private readonly DeviceDataBundle _deviceData;

        private string _name;
        private string _version;
        private bool _isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceToUninstall"/> class.
        /// </summary>
        /// <param name="deviceData">Detected device info.</param>
        public DeviceToUninstall(DeviceDataBundle deviceData)
        {
            _deviceData = deviceData ?? throw new ArgumentNullException(nameof(deviceData));
        }

        /// <summary>
        /// Gets or sets displayed name of the device.
        /// </summary>
        public string Name
        {
            get
            {
                // Loaded lazily from the device; an empty or null value, whether from the device
                // or the setter, makes the next read fall back to the device again.
                if (string.IsNullOrEmpty(_name))
                {
                    _name = _deviceData?.Device?.DisplayName ?? string.Empty;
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
        /// Gets or sets displayed version of the device.
        /// </summary>
        public string Version
        {
            get
            {
                // Same fallback rule as Name, using the device version.
                if (string.IsNullOrEmpty(_version))
                {
                    _version = _deviceData?.Device?.Version ?? string.Empty;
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
        /// Gets or sets a value indicating whether gets flag if device was selected from UI.
        /// </summary>
        public bool IsSelected
        {
            // Only stored here for the UI binding; the device data is not changed by it.
            get => _isSelected;

            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Event notification interface for MVVM.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets device data bundle.
        /// </summary>
        public DeviceDataBundle DeviceData => _deviceData;

        /// <summary>
        /// Notify method raiser.
        /// </summary>
        /// <param name="name">Property name.</param>
        protected void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
