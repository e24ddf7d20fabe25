namespace Installer.Core.Models.Enums
{
    /// <summary>
    /// Handled exceptions signal errors that have been catched via given methods, and thrown to refer to them consitently in
    /// a proper manner
    /// </summary>
    public enum HandledExceptionType
    {
        /// <summary>
        /// Values run from 0 (WrongPlatform) in declaration order. Inserting a member shifts every
        /// later value wherever these are stored or cast.
        /// </summary>
        WrongPlatform,
        WrongOperatingSystem,
        FreshInstallationFailed,
        InstallationFailed,
        RepairFailed,
        ExtrasComponentInstallationFailed,
        UninstallationFailed,
        NoDriverToInstallFound,
        NoDriverToUninstallFound,
        DriverDigitalSignatureError,
        ExtrasDigitalSignatureError,
        InsufficientDiskSpace,
        AutoRebootRequired,
        RebootRequired,
        DriverTypeDowngradeError,
        DriverLegacy4IdToDchError,
        DriverLegacy4IdToDchWarning,
        FatalError,
        UnexpectedException,
        WaitingForMicrosoftRebootsSchedulingException
    }
}
