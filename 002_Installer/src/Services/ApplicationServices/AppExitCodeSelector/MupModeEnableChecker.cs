namespace Installer.Services.ApplicationServices.AppExitCodeSelector
{
    using Core.Services.CommandLineArgsParser;
    using Core.Services.Locators.MupFileLocator;
    using Core.Utilities.Logging;

    /// <summary>
    /// Service checks if installer can be run in mup mode.
    /// </summary>
    public class MupModeEnableChecker : IMupModeEnableChecker
    {
        private readonly IMupFileLocator _mupFileLocator;
        private readonly IArgsParserService _argsParserService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MupModeEnableChecker"/> class.
        /// </summary>
        /// <param name="mupFileLocator">File locator.</param>
        /// <param name="argsParserService">Args parsing service.</param> 
        public MupModeEnableChecker(IMupFileLocator mupFileLocator, IArgsParserService argsParserService)
        {
            _mupFileLocator = mupFileLocator;
            _argsParserService = argsParserService;
        }

        /// <summary>
        /// Checks if mup mode is turned ON.
        /// </summary>
        /// <returns>Is mup mode on or not.</returns>
        public bool? IsEnabled()
        {
            try
            {
                // Mup mode needs both a located mup file and no CreateMupMode switch on the
                // command line.
                var isMupFileLocated = _mupFileLocator.Locate() is { };
                // True when the switch is absent.
                var isCreateMupModeAbsent = _argsParserService.ParsedSwitches.CreateMupMode is null;

                return isMupFileLocated && isCreateMupModeAbsent;
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking if mup mode is enabled.");
            }

            // Null signals that the check itself failed; callers decide how to treat it.
            return null;
        }
    }
}
