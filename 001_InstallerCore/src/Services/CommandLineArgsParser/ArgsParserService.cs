/*
 * Turns the process's command-line arguments into a Switches object and reports the outcome.
 * ParseResult normalizes the raw arguments through the preparer and passes them to the
 * CommandLineParser library. When the library binds them, blank or bare-dash entries are rejected
 * and then the custom checkers run. Only when all of these pass does ParsedSwitches change and
 * ParserSummaryResult become Parsed. Every failure path sets NotParsed and, where known, an error
 * message that DisplayHelp and GenerateHelpText later show with the library-built option list.
 * ParseResult has to run first for the help output to include that list.
 */
using CommandLine;
using CommandLine.Text;
using Installer.Core.Managers;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Core.Services.CommandLineArgsParser
{
    public class ArgsParserService : IArgsParserService
    {
        private readonly IArgsPreparer _argsPreparer;
        private readonly IArgsParserCustomChecker _argsParserCustomChecker;
        private string _errorMessageWhenParseFailed;
        /// <summary>
        /// Skips the first element, which Environment.GetCommandLineArgs fills with the program
        /// name. The setter lets a caller supply another list before ParseResult runs.
        /// </summary>
        public ICollection<string> RawArgs { get; set; } = Environment.GetCommandLineArgs().Skip(1).ToList();
        /// <summary>
        /// Stays a default Switches until a parse fully succeeds, so a caller reading it after a
        /// failure sees every option unset.
        /// </summary>
        public Switches ParsedSwitches { get; private set; } = new Switches();

        public ArgsParserService(IArgsPreparer argsPreparer, IArgsParserCustomChecker argsParserCustomChecker)
        {
            _argsPreparer = argsPreparer ?? throw new ArgumentNullException(nameof(argsPreparer));
            _argsParserCustomChecker = argsParserCustomChecker ?? throw new ArgumentNullException(nameof(argsParserCustomChecker));
        }

        /// <summary>
        /// Null until ParseResult has run.
        /// </summary>
        public ParserResultType? ParserSummaryResult { get; private set; }
        /// <summary>
        /// Null before ParseResult runs or when parsing threw; the help methods then fall back to
        /// plain error text.
        /// </summary>
        private ParserResult<Switches> ParserResult { get; set; }

        /// <summary>
        /// Parser.Default's settings with the library's own help, error output and version handling
        /// off, so "--help" reaches the Help switch and only DisplayHelp prints help and errors.
        /// </summary>
        private static Parser ArgsParser { get; } = new Parser(settings =>
        {
            settings.HelpWriter = null;
            settings.AutoHelp = false;
            settings.AutoVersion = false;
        });

        public string GenerateHelpText()
        {
            try
            {
                // AutoBuild lists the options with the help and version entries off and adds the
                // library's parse errors through DefaultParsingErrorsHandler. It leaves examples
                // unchanged and wraps at 80 columns.
                return ParserResult != null
                    ? HelpText.AutoBuild(
                        ParserResult,
                        h =>
                        {
                            h.AutoHelp = false;
                            h.AutoVersion = false;
                            return HelpText.DefaultParsingErrorsHandler(ParserResult, h);
                        },
                        e => e,
                        false,
                        80)
                    : _errorMessageWhenParseFailed ?? Lang.CommandLineParser_InvalidCmdParameters;
            }
            catch (Exception)
            {
                // Any failure while building help yields the generic invalid-parameters text.
                return Lang.CommandLineParser_InvalidCmdParameters;
            }
        }

        public string GenerateHelpText(string customErrorMsg)
        {
            try
            {
                if (ParserResult == null)
                {
                    return customErrorMsg;
                }

                var commandLineHelp = HelpText.AutoBuild(
                    ParserResult,
                    h =>
                    {
                        h.AutoHelp = false;
                        h.AutoVersion = false;
                        return HelpText.DefaultParsingErrorsHandler(ParserResult, h);
                    },
                    e => e,
                    false,
                    80);

                // The custom message comes first, with the generated help on the next line.
                return string.Join(Environment.NewLine, customErrorMsg, (string)commandLineHelp);
            }
            catch (Exception)
            {
                // On failure the caller's message is dropped in favour of the stored parse error
                // or the generic text.
                return _errorMessageWhenParseFailed ?? Lang.CommandLineParser_InvalidCmdParameters;
            }
        }

        public void DisplayHelp()
        {
            ConsoleManager.WriteLine(string.Empty, ConsoleColor.White, ConsoleColor.Black);
            ConsoleManager.WriteLine(
                _errorMessageWhenParseFailed != null ? GenerateHelpText(_errorMessageWhenParseFailed) : GenerateHelpText(),
                ConsoleColor.White,
                ConsoleColor.Black);
            // Blocks until Enter is pressed, so the text stays on screen before the program
            // continues.
            ConsoleManager.WaitForEnterKey();
        }

        public void ParseResult()
        {
            try
            {
                var adjustedArgs = _argsPreparer.PrepareRawArgs(RawArgs) ?? new List<string>();

                // With no arguments a single space is parsed instead, so ParserResult is still set
                // and help can be built from it.
                ParserResult = adjustedArgs.Count > 0
                    ? ArgsParser.ParseArguments<Switches>(adjustedArgs)
                    : ArgsParser.ParseArguments<Switches>(new[] { " " });

                ParserResult.WithParsed(
                    opt =>
                    {
                        // Runs only when the library bound the arguments; the structure and custom
                        // checks then decide the final result.
                        RunCustomCheckerAndIfSuccessfulSetSwitches(opt, adjustedArgs);
                    });

                ParserResult.WithNotParsed(
                    _ =>
                    {
                        ParserSummaryResult = ParserResultType.NotParsed;
                    });
            }

            catch (Exception)
            {
                // Any exception from the preparer or the parser is reported as invalid parameters
                // instead of propagating.
                _errorMessageWhenParseFailed = Lang.CommandLineParser_InvalidCmdParameters;
                ParserSummaryResult = ParserResultType.NotParsed;
            }
        }

        private static bool CheckGeneralArgsStructure(ICollection<string> adjustedArgs)
        {
            // Rejects blank entries and a bare "-" or "--". For example, the arguments
            // ["--reboot", ""] fail with the empty-argument message.
            return !adjustedArgs.Any(string.IsNullOrWhiteSpace)
                   && !adjustedArgs.Any(arg => arg.Equals("-", StringComparison.OrdinalIgnoreCase))
                   && !adjustedArgs.Any(arg => arg.Equals("--", StringComparison.OrdinalIgnoreCase));
        }

        private void RunCustomCheckerAndIfSuccessfulSetSwitches(Switches switches, ICollection<string> adjustedArgs)
        {
            if (!CheckGeneralArgsStructure(adjustedArgs))
            {
                ParserSummaryResult = ParserResultType.NotParsed;
                _errorMessageWhenParseFailed = Lang.CommandLineParser_EmptyArgumentError;
                return;
            }

            // ParsedSwitches is replaced only after every checker passes, so a partly valid set is
            // never exposed.
            if (_argsParserCustomChecker.IsCustomParseSuccessful(switches))
            {
                ParsedSwitches = switches;
                ParserSummaryResult = ParserResultType.Parsed;
            }
            else
            {
                ParserSummaryResult = ParserResultType.NotParsed;
                // Takes the message of the first failing checker, or the generic text if a checker
                // threw.
                _errorMessageWhenParseFailed = _argsParserCustomChecker.GetErrorMessageOnError();
            }
        }
    }
}
