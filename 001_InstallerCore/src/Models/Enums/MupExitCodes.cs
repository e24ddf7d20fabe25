namespace Installer.Core.Models.Enums {
    /// <summary>
    /// MUP - platform support based software called to detect whether device is supported by the installer or not.
    /// List of available exit codes returned by MUP software. Exit codes represent interpreted meaning.
    /// </summary>
    public enum MupExitCodes
    {
        // General "succeeded" exit code. Should not appear when Set command is used.
        SUCCESS = 0,
        // General "unknown" exit code returned when other problem occured.
        UNKNOWN_OPTION = 1,
        // Password required to run command.
        PASSWORD_REQUIRED = 2,
        // Platform unsupported. Returned when MUP is run on not supported platform.
        PLATFORM_UNSUPPORTED = 3,
        // Platform failsafe mode enabled.
        SYSTEM_ERROR = 4,
        // Indicates that HECI and DalPP drivers are unsupported on this platform and driver installation
        DEP_HARD_ERROR = 5,
        // Only if MUP ran with Get command and with /verify option;
        // returned when neither HECI, nor DalPP drivers are installed
        DEP_SOFT_ERROR = 7,
        // No secure boot found issues
        REBOOT_REQUIRED = 14,
        /// <summary>
        /// These numbers mirror MUP's own exit codes and must not be renumbered. Codes 6 and 8 to
        /// 13 have no member, so casting them yields unnamed values.
        /// </summary>
        REBOOTING_SYSTEM = 15,
        // 16 to 18 are the installer's own codes for a MUP caller; MUP has no counterpart.
        InstallerDuplicated = 16,
        InstallerInstallationCanceledByUser = 17,
        UninstallationBlockedByOperatingSystem = 18
    }
}
