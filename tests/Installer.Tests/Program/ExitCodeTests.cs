/*
 * Checks two exit-code paths. The selector turns a Windows code into a MUP code only when a
 * mup.exe sits in a MUP folder of the installer folder and no MUP package is being created. The
 * converter turns a combined silent-install result into a Windows code.
 */
using System.IO;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers;
using Xunit;

namespace Installer.Tests.Program
{
    public class ExitCodeTests
    {
        /// <summary>
        /// A MUP tool beside the installer means a MUP caller, unless a MUP package is being made.
        /// </summary>
        [Theory]
        [InlineData("", false, WinExitCodes.REBOOT_REQUIRED, 14)]
        [InlineData("", true, WinExitCodes.REBOOT_REQUIRED, (int)MupExitCodes.SUCCESS)]
        [InlineData("", true, WinExitCodes.DRIVER_FILE_NOT_FOUND, (int)MupExitCodes.UNKNOWN_OPTION)]
        [InlineData("--createMup package.zip", true, WinExitCodes.CLOSED_BY_USER, 6)]
        public void Selector_MapsCodesForAMupCallerAndPassesThemThroughOtherwise(string commandLine, bool mupTool, WinExitCodes exitCode, int expected)
        {
            using var installer = new InstallerFolder();
            if (mupTool)
            {
                // An empty file is enough, since only its presence under MUP is set up here.
                Directory.CreateDirectory(Path.Combine(installer.Path, "MUP"));
                File.WriteAllText(Path.Combine(installer.Path, "MUP", "mup.exe"), string.Empty);
            }

            // An empty line leaves every switch at its default, and this helper fails the test if
            // parsing does not succeed.
            SpecialModeTests.Parse(commandLine);

            // With the tool and no switch, REBOOT_REQUIRED becomes MupExitCodes.SUCCESS and
            // DRIVER_FILE_NOT_FOUND becomes UNKNOWN_OPTION. The rows without the tool, or with
            // --createMup, expect the code passed through as a plain integer.
            Assert.Equal(expected, ContainerConfig.Container.Resolve<IAppExitCodeSelector>().GetExitCode(exitCode));
        }

        [Theory]
        [InlineData(OperationResult.FatalFailure, RebootType.NoReboot, WinExitCodes.ERROR)]
        [InlineData(OperationResult.FailureButContinue, RebootType.FinalReboot, WinExitCodes.REBOOT_REQUIRED)]
        [InlineData(OperationResult.Success, RebootType.NoReboot, WinExitCodes.SUCCESS)]
        public void SilentInstallResults_BecomeExitCodes_AndOnlyFatalFailuresFail(OperationResult result, RebootType reboot, WinExitCodes expected)
        {
            var converter = ContainerConfig.Container.Resolve<IOperationResultToExitCodeConverter>();

            // GetGeneralResult pairs an operation result with a reboot type. FailureButContinue
            // with FinalReboot still yields REBOOT_REQUIRED, and only the FatalFailure row yields
            // ERROR.
            Assert.Equal(expected, converter.ConvertOpsResultToWinExitCode(ResultHelpers.GetGeneralResult(result, reboot)));
        }
    }
}
