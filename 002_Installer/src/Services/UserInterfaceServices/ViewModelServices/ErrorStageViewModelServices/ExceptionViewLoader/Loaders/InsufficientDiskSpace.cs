/*
 * Describes the error view for insufficient disk space, whose description can include how much
 * more space is needed. The amount comes from the static MissingSpaceInMb, which is set from
 * outside, shared by all instances and read each time Description is evaluated. The single OK
 * button closes the app with cleanup and INSUFFICIENT_DISK_SPACE.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public class InsufficientDiskSpace : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public InsufficientDiskSpace(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        /// <summary>
        /// Static, so a value set once stays visible to every instance until it is changed. Null or
        /// non-positive values mean no amount is shown.
        /// </summary>
        public static double? MissingSpaceInMb { get; set; }
        public string Header => Lang.ExceptionView_InsufficientDiskSpaceHeader;

        public string Description
        {
            get
            {
                if (MissingSpaceInMb == null || MissingSpaceInMb.Value <= 0)
                {
                    return Lang.ExceptionView_InsufficientDiskSpaceDescription;
                }

                // Math.Round uses banker's rounding by default: 1536.4 gives 1536, 2.5 gives 2 and
                // 3.5 gives 4. The result fills the localized template using the current culture
                // and goes on its own line after the base text.
                double roundedValue = Math.Round(MissingSpaceInMb.Value);
                string additionalSpaceRequiredDescription = string.Format(
                    CultureInfo.CurrentCulture,
                    Lang.ExceptionView_InsufficientDiskSpaceDescription_AdditionalSpaceRequired,
                    roundedValue
                );

                return string.Join("\n", Lang.ExceptionView_InsufficientDiskSpaceDescription, additionalSpaceRequiredDescription);
            }
        }

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>
        {
            {
                Lang.Common_OkLabel,
                new RelayCommand(() => _appCloser.CloseApp(cleanUp: true, ExitCode))
            }
        };

        public WinExitCodes ExitCode => WinExitCodes.INSUFFICIENT_DISK_SPACE;

        public HandledExceptionType HandledExceptionType => HandledExceptionType.InsufficientDiskSpace;
    }
}
