/*
 * Exit codes with explicit integer values from 0 to 21, where 3, 4 and 12 have no name. Because
 * Flags is set, ToString shows an unnamed mix by its parts, so 3 prints as "ERROR,
 * REBOOTING_SYSTEM".
 */
using System;

namespace Installer.Core.Models.Enums
{
    [Flags]
    public enum WinExitCodes
    {
        SUCCESS = 0,
        ERROR = 1,
        REBOOTING_SYSTEM = 2,
        PLATFORM_UNSUPPORTED = 5,
        CLOSED_BY_USER = 6,
        ERROR_BAD_COMMAND = 7,
        DRIVER_FILE_NOT_FOUND = 8,
        DRIVER_DIGITAL_SIGNATURE_MISSING = 9,
        EXTRAS_DIGITAL_SIGNATURE_MISSING = 10,
        INSUFFICIENT_DISK_SPACE = 11,
        REBOOT_REQUIRED_BEFORE_SETUP = 13,
        REBOOT_REQUIRED = 14,
        Warning = 15,
        WarningCheckFailed = 16,
        InstallerDuplicated = 17,
        AppClosedBySystem = 18,
        AppClosedByException = 19,
        MaxRetiresReached = 20,
        BadInternetConnectionOrCdnIsDown = 21
    }
}
