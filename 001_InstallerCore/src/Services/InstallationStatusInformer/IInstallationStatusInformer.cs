using Installer.Core.Models.Enums;

namespace Installer.Core.Services.InstallationStatusInformer
{
    /// <summary>
    /// Subject side of the status observer pattern. Observers take the status as a string, so the
    /// enum value is turned into text before delivery.
    /// </summary>
    public interface IInstallationStatusInformer
    {
        /// <summary>
        /// Registers an observer that is used to react on new Status
        /// </summary>
        public void RegisterObserver(IInstallationStatusObserver observer);

        /// <summary>
        /// Unregisters an observer that no longer should react on new Status
        /// </summary>
        public void UnregisterObserver(IInstallationStatusObserver observer);

        /// <summary>
        /// Notifies all registered observers when a Status is published
        /// </summary>
        public void NotifyObservers(InstallationStatus status, params string[] messageParameters);
    }
}
