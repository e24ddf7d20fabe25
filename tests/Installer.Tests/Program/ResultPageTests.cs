/*
 * Checks the texts and codes of the result pages. Handled error pages come from the exception view
 * loader, keyed by error type. The completion and failure pages are built directly from an
 * operation type, with an optional reboot flag or Windows API code. Expected strings are read from
 * the same language resources, so the tests follow whatever culture Lang uses.
 */
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using Installer.ViewModels.InstallerStages;
using Xunit;

namespace Installer.Tests.Program
{
    public class ResultPageTests
    {
        /// <summary>
        /// Each row gives an error type, its header, its description and the exit code appended to
        /// the description, or null for none.
        /// </summary>
        public static TheoryData<HandledExceptionType, string, string, WinExitCodes?> HandledErrorPages => new()
        {
            { HandledExceptionType.InsufficientDiskSpace, Lang.ExceptionView_InsufficientDiskSpaceHeader, Lang.ExceptionView_InsufficientDiskSpaceDescription, WinExitCodes.INSUFFICIENT_DISK_SPACE },
            // The pages without a view of their own fall back to the generic one, which names no exit code.
            { HandledExceptionType.FatalError, Lang.ExceptionView_InstallationFailedHeader, Lang.ExceptionView_InstallationFailedDescription, null },
        };

        [Theory, MemberData(nameof(HandledErrorPages))]
        public void EachHandledErrorPage_ShowsItsTextsAndTheExitCodeItClosesWith(HandledExceptionType type, string header, string description, WinExitCodes? exitCode)
        {
            using var folder = new InstallerFolder();
            // The disk check in another test can leave a shortfall here. Clearing it makes the
            // expected description exactly the resource text.
            InsufficientDiskSpace.MissingSpaceInMb = null;

            var page = ContainerConfig.Container.Resolve<IExceptionViewLoader>().GetLoadedExceptionModel(type);

            Assert.Equal(header, page.Header);
            // With an exit code, the description gains a new line, the prefix, the code and a full
            // stop. A null code adds nothing and is expected as 0.
            Assert.Equal(exitCode is null ? description : $"{description}\n{Lang.ExceptionView_InstallerExitCodePrefix} {(int)exitCode}.", page.Description);
            Assert.Equal((int)(exitCode ?? 0), page.ExitCode);
            // Every page must carry at least one button.
            Assert.NotEmpty(page.Buttons);
        }

        [Theory]
        [InlineData(DeviceOperationType.Update, false, nameof(Lang.InstallCompleteView_Header), null)]
        [InlineData(DeviceOperationType.Update, true, nameof(Lang.InstallCompleteView_Header), nameof(Lang.OperationCompleteView_ReboootRequired))]
        [InlineData(DeviceOperationType.Repair, false, nameof(Lang.RepairCompleteView_CompleteHeader), nameof(Lang.RepairCompleteView_UpdateDescription))]
        [InlineData(DeviceOperationType.Uninstallation, false, nameof(Lang.UninstallCompleteView_Header), null)]
        [InlineData(DeviceOperationType.StartOver, false, nameof(Lang.DefaultCompleteHeader), null)]
        public async Task TheCompletePage_ShowsTheHeaderAndDescriptionOfTheOperation(DeviceOperationType operation, bool reboot, string header, string description)
        {
            var page = new DriverMainOperationCompleteViewModel(operation, reboot);
            // The texts are read only after each pre-display task has run, in order.
            foreach (var task in page.BeforeDisplayingTasksAsync)
            {
                await task();
            }

            Assert.Equal(Text(header), page.OperationCompleteHeader);
            // A reboot on an update adds the reboot text, and a repair shows the update
            // description. Rows without a description expect an empty string, not null.
            Assert.Equal(description is null ? string.Empty : Text(description), page.OperationCompleteDescription);
        }

        [Theory]
        [InlineData(DeviceOperationType.Update, null, nameof(Lang.ExceptionView_InstallationFailedHeader), nameof(Lang.InstallationFailed_Message), true)]
        [InlineData(DeviceOperationType.Repair, null, nameof(Lang.ExceptionView_RepairFailedHeader), nameof(Lang.ExceptionView_RepairFailedDescription), true)]
        [InlineData(DeviceOperationType.Uninstallation, null, nameof(Lang.ExceptionView_UninstallationFailedHeader), nameof(Lang.UninstallationFailed_Message), true)]
        [InlineData(DeviceOperationType.StartOver, null, nameof(Lang.ExceptionView_FatalfailureHeader), nameof(Lang.ExceptionView_FatalFailureDescription), false)]
        [InlineData(DeviceOperationType.Update, 5, nameof(Lang.ExceptionView_InstallationFailedHeader), nameof(Lang.InstallationFailed_Message), true)]
        [InlineData(DeviceOperationType.Update, 1072, nameof(Lang.ExceptionView_InstallationFailedHeader), nameof(Lang.InstallationFailed_WinApi1072ErrorDescription), true)]
        public void TheFailedPage_ShowsTheHeaderAndDescriptionOfTheOperation(DeviceOperationType operation, int? winApiCode, string header, string description, bool withExitCode)
        {
            using var folder = new InstallerFolder();

            // A Windows API code selects the second constructor, and null uses the operation
            // alone.
            var page = winApiCode is null ? new DriverMainOperationErrorsViewModel(operation) : new DriverMainOperationErrorsViewModel(operation, winApiCode.Value);

            // Code 1072 shows as 0x00000430, its value in eight hex digits. Other codes add no
            // system line.
            var systemCode = winApiCode == 1072 ? $"\n{Lang.ExceptionView_SystemErrorCodePrefix} 0x00000430" : string.Empty;
            // Every row except start-over ends with the line for the Warning exit code.
            var exitCode = withExitCode ? $"\n{Lang.ExceptionView_InstallerExitCodePrefix} {(int)WinExitCodes.Warning}." : string.Empty;
            Assert.Equal(Text(header), page.OperationErrorsHeader);
            Assert.Equal(Text(description) + systemCode + exitCode, page.OperationDescription);
            // Only code 1072 shows the reboot-with-autoinstall button.
            Assert.Equal(winApiCode == 1072, page.IsRebootWithAutoInstallButtonVisible);
        }

        /// <summary>
        /// Looks up a resource by key under Lang.Culture. A null culture makes ResourceManager use
        /// the current UI culture.
        /// </summary>
        private static string Text(string key) => Lang.ResourceManager.GetString(key, Lang.Culture);
    }
}
