using System.ComponentModel;
using Installer.Models.Enums;
using Installer.ViewModels.InstallerStages.Interfaces;

namespace Installer.ViewModels
{
    /// <summary>
    /// Base of every stage shown in the main window's content area.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged, IInstallationStage
    {
        public abstract LoadingBarStepType AssignedBarStepType { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
