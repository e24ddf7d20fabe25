using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System.Collections.Generic;
using CommandLine;

namespace Installer.Core.Services.CommandLineArgsParser
{
    /// <summary>
    /// Help text comes from CommandLineParser. The overload that takes an error puts the custom
    /// message above the standard text.
    /// </summary>
    public interface IArgsParserService
    {
        /// <summary>
        ///     Object holding parsed command line switches
        /// </summary>
        public Switches ParsedSwitches { get; }

        /// <summary>
        ///     Raw args that handler is set to parse
        /// </summary>
        public ICollection<string> RawArgs { get; set; }

        /// <summary>
        /// Nullable so that a state with no parse yet is distinguishable from Parsed and NotParsed.
        /// </summary>
        ParserResultType? ParserSummaryResult { get; }

        /// <summary>
        ///     Generates standard help text using command line parser
        /// </summary>
        public string GenerateHelpText();

        /// <summary>
        ///     Generates help text using command line parser with error message attached at the top
        /// </summary>
        public string GenerateHelpText(string customErrorMsg);

        /// <summary>
        ///     Displays standard help text using command line parser
        /// </summary>
        public void DisplayHelp();

        /// <summary>
        ///     Parses result provided during instance creation
        /// </summary>
        public void ParseResult();
    }

    /// <summary>
    /// Runs ahead of parsing and removes unused args, so the parser only sees arguments it is meant
    /// to handle.
    /// </summary>
    public interface IArgsPreparer
    {
        /// <summary>
        ///     Prepares arguments that can be successfully parsed - including removal of unused args
        /// </summary>
        public ICollection<string> PrepareRawArgs(ICollection<string> rawArgs);
    }
}
