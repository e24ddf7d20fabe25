/*
 * Checks that the drive of the installer's temporary folder can hold the driver packages. It adds
 * up the size of each distinct package folder and compares the total with the drive's free space.
 * When space is short, it stores the missing amount in megabytes on the InsufficientDiskSpace
 * loader and reports false. The caller then uses ViewModelOnFailure or ExitCodeOnError for the
 * error page or the silent exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    /// <summary>
    /// The driver packages are copied to the installer's temporary folder before they are
    /// installed, so its drive must hold them all.
    /// </summary>
    public class DiskSpaceValidator : IPlatformValidator
    {
        private readonly IDriverInstallSizeCounter _driverInstallSizeCounter;
        private readonly IBytesToMegaBytesConverter _bytesToMegaBytesConverter;
        private readonly ITemporaryDirectoryLocator _temporaryDirectoryLocator;

        public DiskSpaceValidator(IDriverInstallSizeCounter driverInstallSizeCounter, IBytesToMegaBytesConverter bytesToMegaBytesConverter,
            ITemporaryDirectoryLocator temporaryDirectoryLocator)
        {
            _driverInstallSizeCounter = driverInstallSizeCounter ?? throw new ArgumentNullException(nameof(driverInstallSizeCounter));
            _bytesToMegaBytesConverter = bytesToMegaBytesConverter ?? throw new ArgumentNullException(nameof(bytesToMegaBytesConverter));
            _temporaryDirectoryLocator = temporaryDirectoryLocator ?? throw new ArgumentNullException(nameof(temporaryDirectoryLocator));
        }

        /// <summary>
        /// A new error view model is built on each read.
        /// </summary>
        public ErrorStageViewModel ViewModelOnFailure => new ErrorStageViewModel(HandledExceptionType.InsufficientDiskSpace);

        public WinExitCodes ExitCodeOnError => WinExitCodes.INSUFFICIENT_DISK_SPACE;

        /// <summary>
        /// On failure the missing amount is left for the error page. If the space cannot be
        /// measured, the installation is not stopped.
        /// </summary>
        public Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData)
        {
            // The folder walks and drive query are blocking I/O, so they run on the thread pool
            // rather than on the caller's thread.
            return Task.Run(() =>
            {
                // The try also covers a device whose MatchingInstallerInf is null. Its
                // NullReferenceException is caught and logged, and the check passes.
                try
                {
                    // INF files that share a package folder share its files, so each folder counts once.
                    var requiredBytes = devicesData.DistinctBy(d => Path.GetDirectoryName(d.MatchingInstallerInf.InfFilePath))
                        .Sum(d => _driverInstallSizeCounter.GetInstallationSize(d.Device, d.MatchingInstallerInf));
                    // Only the root of the temporary folder's drive is measured.
                    // AvailableFreeSpace counts only the space the current user may use, so disk
                    // quotas are taken into account.
                    var freeBytes = new DriveInfo(_temporaryDirectoryLocator.LocateTempDirectory().Root.FullName).AvailableFreeSpace;

                    // Equal sizes count as enough. For example, 500 MB required against 500 MB
                    // free passes.
                    if (requiredBytes <= freeBytes)
                    {
                        return true;
                    }

                    // The amount must be stored before returning false, because the error page
                    // reads it from this static property. With 700 MB required and 500 MB free, it
                    // receives the conversion of the 200 MB difference in bytes.
                    InsufficientDiskSpace.MissingSpaceInMb = _bytesToMegaBytesConverter.ConvertBytesToMegabytes(requiredBytes - freeBytes);
                    return false;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex, "Something went wrong while checking the free disk space.");
                }

                return true;
            });
        }
    }
}
