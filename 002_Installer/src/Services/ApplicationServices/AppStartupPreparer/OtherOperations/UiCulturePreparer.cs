namespace Installer.Services.ApplicationServices.AppStartupPreparer.OtherOperations
{
    using System;
    using System.Globalization;
    using Core.Services.CommandLineArgsParser;
    using Core.Services.Collectors.LanguageCollector;
    using Core.Utilities.Logging;
    using Models.Multilingualism;
    using Models.Multilingualism.Languages;

    /// <summary>
    /// Preparer to check and set start up language into app.
    /// </summary>
    public class UiCulturePreparer : IStartupOperation
    {
        private readonly IArgsParserService _argsParserService;
        private readonly ILanguageCollector _languageCollector;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiCulturePreparer"/> class.
        /// </summary>
        /// <param name="argsParserService">Parser service.</param>
        /// <param name="languageCollector">Language collector service.</param>
        public UiCulturePreparer(IArgsParserService argsParserService, ILanguageCollector languageCollector)
        {
            _argsParserService = argsParserService;
            _languageCollector = languageCollector;
        }

        /// <inheritdoc/>
        public bool ShutdownAfterFailed => true;

        /// <inheritdoc/>
        public int OperationExecutionOrder => 1;

        /// <summary>
        /// Executions operation based of this class responsibilities.
        /// </summary>
        public bool Execute()
        {
            try
            {
                // Falls back to the culture reported by the language collector when no language
                // switch was given.
                var usedCulture = _languageCollector.EnvironmentCulture;

                if (_argsParserService.ParsedSwitches.LanguageCode is { })
                {
                    // A name .NET does not recognise throws CultureNotFoundException, handled
                    // below, so the UI culture stays unchanged and false is returned.
                    usedCulture = new CultureInfo(_argsParserService.ParsedSwitches.LanguageCode);
                }

                LanguageResources.ChangeUiCulture(usedCulture);
                return true;
            }
            catch (Exception ex)
            {
                if (Logger.IsLoggerPrepared is false)
                {
                    // Without a prepared logger the failure cannot be recorded, so it is rethrown
                    // to the caller instead of returning false.
                    throw;
                }

                Logger.Exception(ex, "Something went wrong while setting start up UI culture.");
            }

            return false;
        }
    }
}
