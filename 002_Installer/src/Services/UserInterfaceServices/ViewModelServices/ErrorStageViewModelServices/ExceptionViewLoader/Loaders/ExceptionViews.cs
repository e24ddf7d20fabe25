/*
 * Defines the handled-error screens. Each class supplies its own header, description, buttons,
 * exit code and HandledExceptionType through IExceptionViewable. Every closing button calls
 * CloseApp with the view's own ExitCode and false as the last argument, so changing ExitCode
 * changes what the app reports on close. Buttons is recomputed on every read, building a new
 * dictionary and new commands each time. WrongPlatform is the only view with a second button,
 * which opens a download link from the resources instead of closing.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.Helpers;
using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    /// <summary>
    /// A warning screen whose single button uses the Close label, not OK, and closes with Warning.
    /// </summary>
    public class Legacy4IdToDch2IdDriverUpdateWarning : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public Legacy4IdToDch2IdDriverUpdateWarning(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_Legacy4IDToDCH2IDDriverUpdateWarningHeader;
        public string Description => Lang.ExceptionView_Legacy4IDToDCH2IDDriverUpdateWarningDescription;

        /// <summary>
        /// A collection initializer calls Add, so two buttons with the same label text in one view
        /// would throw an ArgumentException when the property is read.
        /// </summary>
        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_CloseLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        /// <summary>
        /// The close command reads this property when it runs, not when Buttons is built.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.Warning;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.DriverLegacy4IdToDchWarning;
    }

    /// <summary>
    /// Shown when no driver matching the device was found to install. It closes with
    /// PLATFORM_UNSUPPORTED rather than Warning.
    /// </summary>
    public class NoDriverToInstallFound : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public NoDriverToInstallFound(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_ProperDriverToInstallNotFoundHeader;
        public string Description => Lang.ExceptionView_ProperDriverToInstallNotFoundDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        /// <summary>
        /// Shared with NoDriverToUninstallFound, WrongOperatingSystem and WrongPlatform, so the
        /// exit code alone cannot tell these screens apart.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.PLATFORM_UNSUPPORTED;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.NoDriverToInstallFound;
    }

    /// <summary>
    /// Shown when there is no driver to uninstall. It shares the PLATFORM_UNSUPPORTED exit code with
    /// the install case, so only HandledExceptionType tells the two apart.
    /// </summary>
    public class NoDriverToUninstallFound : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public NoDriverToUninstallFound(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        /// <summary>
        /// Member order has no effect; this class lists Buttons before Header, unlike most of its
        /// neighbours.
        /// </summary>
        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        public string Header => Lang.ExceptionView_ProperDriverToUninstallNotFoundHeader;
        public string Description => Lang.ExceptionView_ProperDriverToUninstallNotFoundDescription;
        public WinExitCodes ExitCode => WinExitCodes.PLATFORM_UNSUPPORTED;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.NoDriverToUninstallFound;
    }

    /// <summary>
    /// A general installation-failure screen. It closes with Warning, like RepairFailed and
    /// UninstallationFailed, which differ only in text, label and HandledExceptionType.
    /// </summary>
    public class NormalInstallationFailed : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public NormalInstallationFailed(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_InstallationFailedHeader;
        public string Description => Lang.ExceptionView_InstallationFailedDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        public WinExitCodes ExitCode => WinExitCodes.Warning;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.InstallationFailed;
    }

    /// <summary>
    /// Closes with REBOOT_REQUIRED_BEFORE_SETUP. The reboot itself is not started here; CloseApp's last argument
    /// stays false.
    /// </summary>
    public class RebootRequired : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public RebootRequired(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_RebootRequiredHeader;
        public string Description => Lang.ExceptionView_RebootRequiredDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        /// <summary>
        /// This exit code differs from the REBOOT_REQUIRED code that AutoRebootDefiner passes after
        /// scheduling a resume task.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.REBOOT_REQUIRED_BEFORE_SETUP;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.RebootRequired;
    }

    /// <summary>
    /// Uses the same repair-failed header and description resources as the error-model creators.
    /// Here the description has no exit-code line appended.
    /// </summary>
    public class RepairFailed : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public RepairFailed(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_RepairFailedHeader;
        public string Description => Lang.ExceptionView_RepairFailedDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        public WinExitCodes ExitCode => WinExitCodes.Warning;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.RepairFailed;
    }

    /// <summary>
    /// Like the Legacy4IdToDch2IdDriverUpdateWarning screen, this one uses the Close label rather
    /// than OK.
    /// </summary>
    public class UninstallationFailed : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public UninstallationFailed(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_CloseLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        public string Header => Lang.ExceptionView_UninstallationFailedHeader;
        public string Description => Lang.ExceptionView_UninstallationFailedDescription;
        public WinExitCodes ExitCode => WinExitCodes.Warning;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.UninstallationFailed;
    }

    /// <summary>
    /// Host operating system not supported. It shares the PLATFORM_UNSUPPORTED exit code with
    /// WrongPlatform.
    /// </summary>
    public class WrongOperatingSystem : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public WrongOperatingSystem(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_WrongOperatingSystemHeader;
        public string Description => Lang.ExceptionView_WrongOperatingSystemDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) }
        };

        public WinExitCodes ExitCode => WinExitCodes.PLATFORM_UNSUPPORTED;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.WrongOperatingSystem;
    }

    /// <summary>
    /// The only view that takes a second dependency. Besides closing, the user can open a download
    /// page.
    /// </summary>
    public class WrongPlatform : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;
        private readonly IBrowserLinkOpener _browserLinkOpener;

        public WrongPlatform(IAppCloser appCloser, IBrowserLinkOpener browserLinkOpener)
        {
            _appCloser = appCloser;
            _browserLinkOpener = browserLinkOpener;
        }

        public string Header => Lang.ExceptionView_WrongPlatformHeader;
        public string Description => Lang.ExceptionView_WrongPlatformDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>()
        {
            { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, ExitCode, false)) },
            { Lang.ExceptionView_GoThereLabel, new RelayCommand(() => _browserLinkOpener.OpenLinkInBrowser(Lang.Link_IntelDownloadCenter)) }
        };

        /// <summary>
        /// The same exit code as WrongOperatingSystem; only HandledExceptionType separates the two
        /// screens.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.PLATFORM_UNSUPPORTED;
        public HandledExceptionType HandledExceptionType => HandledExceptionType.WrongPlatform;
    }
}
