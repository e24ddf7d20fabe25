/*
 * Turns an InstallationStatus value into a localized, formatted message and broadcasts it to
 * registered observers. Observers are kept in a plain list and added or removed explicitly.
 * NotifyObservers formats once, then calls each observer in registration order with the message
 * and the raw parameters. A status with no mapped message is logged as an error and reaches no
 * observer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.InstallationStatusInformer
{
    /// <inheritdoc />
    public class InstallationStatusInformer : IInstallationStatusInformer
    {
        /// <summary>
        /// Not synchronized, and Add does not check for duplicates, so an observer registered twice
        /// is notified twice.
        /// </summary>
        private readonly IList<IInstallationStatusObserver> _observers = new List<IInstallationStatusObserver>();

        /// <inheritdoc />
        public void RegisterObserver(IInstallationStatusObserver observer)
        {
            _observers.Add(observer);
        }

        /// <inheritdoc />
        public void UnregisterObserver(IInstallationStatusObserver observer)
        {
            // List.Remove deletes only the first occurrence, so an observer registered twice stays
            // registered once after one unregister call.
            if (_observers.Contains(observer))
            {
                _observers.Remove(observer);
            }
        }

        /// <inheritdoc />
        public void NotifyObservers(InstallationStatus status, params string[] messageParameters)
        {
            string? statusMessage = GetStatusMessage(status, messageParameters);
            if (statusMessage is null)
            {
                return;
            }

            // Observers must not register or unregister during this loop, because changing a List
            // while enumerating it throws InvalidOperationException; an exception from one
            // observer also stops the later ones.
            foreach (IInstallationStatusObserver observer in _observers)
            {
                observer.ReactOnInstallationStatus(statusMessage, messageParameters);
            }
        }

        private static string? GetStatusMessage(InstallationStatus status, params string[] messageParameters)
        {
            // Each supported status maps to a localized resource string; any other value gives
            // null and is handled below.
            string? statusMessage = status switch
            {
                InstallationStatus.PreparingDriverResources                         => Lang.InstallationStatus_PreparingDriverResourcesMessage,
                InstallationStatus.InitializingInstallation                         => Lang.InstallationStatus_InitializingInstallationMessage,
                InstallationStatus.RevertingDriverOperations                        => Lang.InstallationStatus_RevertingInstallationMessage,
                InstallationStatus.InstallingExtras                                 => Lang.InstallationStatus_InstallingExtrasMessage,
                InstallationStatus.FinalizingOperations                             => Lang.InstallationStatus_FinalizingDriverMessage,
                InstallationStatus.UninstallingGraphicsDriver                       => Lang.InstallationStatus_UninstallingGraphicsDriver,
                InstallationStatus.UninstallingAudioDriver                          => Lang.InstallationStatus_UninstallingAudioDriver,
                InstallationStatus.InstallingNewGraphicsDriver                      => Lang.InstallationStatus_InstallingNewGraphicsDriver,
                InstallationStatus.InstallingNewAudioDriver                         => Lang.InstallationStatus_InstallingNewAudioDriver,
                InstallationStatus.CollectingInfoAboutDrivers                       => Lang.InstallationStatus_CollectingInfoAboutDrivers,
                _                                                                   => null
            };

            if (statusMessage is null)
            {
                Logger.Error($"Status {status} is not supported by {nameof(InstallationStatusInformer)}.");
                return null;
            }

            // Placeholders are filled in order: a message "Installing {0}" with the parameter "x"
            // becomes "Installing x". Too few parameters for the placeholders makes string.Format
            // throw FormatException, which this class does not catch.
            return string.Format(CultureInfo.InvariantCulture, statusMessage, messageParameters);
        }
    }
}
