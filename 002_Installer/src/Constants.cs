/*
 * Holds shared values for the installer: command-line option names, user messages, timeouts and
 * polling intervals, UI automation ids, argument-error format strings, auto-install tokens, font
 * defaults, Windows version thresholds and install settings for additional components. Members
 * declared const are compiled into each caller. The expression-bodied properties return their
 * value on every read, and the Version fields are built once when the class is first used.
 */
using System;

namespace Installer
{
    public static class Constants
    {
        /// <summary>
        /// 1033 is the Windows locale identifier for English (United States).
        /// </summary>
        public const int EnglishLanguageId = 1033;
        public const string NoDrv = "nodrv";
        public const string Notc = "notc";
        public const string NoGfxDrv = "nogfxdrv";
        public const string Uwd = "UWD";
        public const string NoUwDcleanup = "noUWDcleanup";
        /// <summary>
        /// Verbatim string, so the backslash is literal; the value is a relative subfolder path
        /// with no leading separator.
        /// </summary>
        public const string ReverseOperationsBackupTempSubfolder = @"SmartInstallerTestData\InstallationRevertBackup";

        /// <summary>
        /// These messages name command-line switches (--unsigned, --noExtras, --overwrite) by their
        /// literal spelling, so renaming a switch means editing the text here too.
        /// </summary>
        public static string DriverDigitalSignatureMissingMessage => "If you want to skip digital signature validation of the drivers, use --unsigned parameter.";
        public static string ExtrasDigitalSignatureMissingMessage => "If you want to skip additional components installation, use --noExtras parameter.";
        public static string DriverOverwriteMessage => "If you want to skip version check, use the --overwrite parameter.";
        public static string TheSameDriverIsInstalledMessage => "The installer's drivers are the same as the one currently installed.";
        public static string OlderDriverMessage => "The installer's drivers are older than those currently installed.";

        /// <summary>
        /// Units follow each name's suffix: 25000 ms is 25 seconds, and a 20-minute wait is
        /// 1,200,000 ms.
        /// </summary>
        public static int DefaultInstallerTimeoutInMs => 25000;
        public static int DefaultInstallerIntervalInMs => 500;
        public static int DefaultWhileTimeoutInMs => 1000;
        public static int DefaultWhileIntervalInMs => 100;
        public static int DefaultWaitUntilTimeoutInMin => 20;
        public static int DefaultIsElementExistsTimeoutInSec => 2;
        public static string StartWindowAutomationId => "StartWindow";
        public static string MainWindowAutomationId => "MainWindow";

        /// <summary>
        /// Format strings for string.Format: filling {0} with "path" yields "The 'path' argument
        /// cannot be empty or null.".
        /// </summary>
        public static string Error_NoAutomationElementLocated => "Element '{0}' could not be located";
        public static string Error_MustBeRunning => "Installer must be already running.";
        public static string Error_EitherElementCannotBeEmptyOrNull => "The '{0}' or '{1}' argument cannot be empty or null.";
        public static string Error_ElementCannotBeEmptyOrNull => "The '{0}' argument cannot be empty or null.";

        /// <summary>
        /// Splitting "Stage=Completed" on this separator gives "Stage" and "Completed".
        /// </summary>
        public static string AutoInstallMode_SplitSeparator => "=";
        public static string AutoInstallMode_InstallationType_StartOver => "StartOver";
        public static string AutoInstallMode_InstallationType_Update => "Update";
        public static string AutoInstallMode_InstallationType_Uninstall => "Uninstallation";
        public static string AutoInstallMode_InstallationStage_StartInstallation => "Initialize";
        public static string AutoInstallMode_InstallationStage_Completed => "Completed";
        public static string AutoInstallMode_InstallationStage_Failed => "Failed";

        public static string LanguageResourcesKey => "LangResources";

        public static bool DefaultIsRightToLeft => false;
        public static int DefaultComponentsListFontSize => 12;
        public static int DefaultLoadingStepFontSize => 16;
        public static int DefaultControlsFontSize => 14;
        public static int DefaultDescriptionFontSize => 14;
        public static int DefaultHeaderFontSize => 18;
        public static int DefaultInstallerNameFontSize => 18;
        public static int DefaultUniversalDialogBoxCaptionFontSize => 16;
        public static int DefaultUniversalDialogBoxControlsFontSize => 13;
        public static int DefaultUniversalDialogBoxDescriptionFontSize => 14;
        public static int DefaultUniversalDialogBoxHeaderFontSize => 18;
        public static int DefaultTermsAndConditionsFontSize => 13;
        public static int DefaultConsentHeaderFontSize => 16;
        public static int DefaultConsentDescriptionFontSize => 13;
        public static string DefaultFontFamilyName => "IntelClear_Rg";

        /// <summary>
        /// A start-up benchmark that takes longer than 160 milliseconds turns the background video
        /// off; faster runs keep it.
        /// </summary>
        public static int MaxBenchmarkMillisecondsToDisplayVideoOnBackground => 160;
        public static int AdvertsChangeIntervalInSeconds => 7;

        /// <summary>
        /// Version compares major then minor, so 6.1 is at least WindowsVista (6.0) but below
        /// Windows81 (6.3).
        /// </summary>
        public static readonly Version WindowsVista = new Version(6, 0);
        public static readonly Version Windows81 = new Version(6, 3);
        public static readonly Version Windows10 = new Version(10, 0);

        public static string IdcaUpgradeCode => "{D618940F-3EBE-49E4-8289-D99A326D82AA}";
        public static string IdcaSecondIdValue => "YOUR_EID_VALUE";
        /// <summary>
        /// Rebuilt on each read, with IdcaSecondIdValue placed after "EID=", so changing that
        /// property changes this argument string.
        /// </summary>
        public static string IdcaInstallParam => $"SHOWCONSENT=0 EID={IdcaSecondIdValue}";
        public static string IdsaFileName => "Intel-Driver-and-Support-Assistant-Installer.exe";
        public static string IdsaInstallParam => "-s";
        public static string IgccNextUpgradeCode => "{0069974A-4626-45F6-874F-3BDBEB22D5B7}";
    }
}
