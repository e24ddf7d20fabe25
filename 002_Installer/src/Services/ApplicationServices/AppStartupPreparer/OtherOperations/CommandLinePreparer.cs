/*
 * Sets a localizable sentence builder for the CommandLine library, parses the arguments and, after
 * showing help, fails when parsing did not succeed. Because ShutdownAfterFailed is true, that
 * failure makes AppStartupPreparer close the app with ERROR_BAD_COMMAND.
 */
using System;
using CommandLine;
using CommandLine.Text;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Models.Multilingualism;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.OtherOperations
{
    public class CommandLinePreparer : IStartupOperation
    {
        private readonly IArgsParserService _argsParserService;

        public CommandLinePreparer(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService;
        }
		
		public bool ShutdownAfterFailed => true;

		public int OperationExecutionOrder => 0;

		public bool Execute()
        {
	        try
	        {
		        // The factory is set before parsing so that the help and error texts the library
		        // produces come from LocalizableSentenceBuilder.
		        SentenceBuilder.Factory = () => new LocalizableSentenceBuilder();
		        _argsParserService.ParseResult();

		        if (_argsParserService.ParserSummaryResult == ParserResultType.NotParsed)
		        {
			        _argsParserService.DisplayHelp();
			        return false;
		        }

		        // A null summary means ParseResult left no result, and the throw lands in the
		        // catch below.
		        if (!_argsParserService.ParserSummaryResult.HasValue)
		        {
			        throw new InvalidOperationException("Parser is not initialized. Please use ParseResult method first.");
		        }

				return true;
	        }
	        catch (Exception ex)
	        {
				if (!Logger.IsLoggerPrepared)
				{
					throw;
				}

				Logger.Exception(ex, "Something went wrong while preparing command line parser.");
	        }

	        return false;
        }
    }
}
