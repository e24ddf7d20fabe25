/*
 * Runs command lines through the real argument parser and its custom checkers. Each test splits a
 * string on spaces and parses it, then checks one of four things: the summary result, the parsed
 * switches, the first checker error message, or the log file paths derived from the parse.
 */
using CommandLine;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.LanguageCollector;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Locators.LogFileLocator;
using Installer.Core.Services.Locators.MupFileLocator;
using Installer.Core.Services.MupHelpers.MupFileExistenceChecker;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Services.SpecialModeServices.DisplaySettingService;
using Xunit;

namespace Installer.Tests.Core
{
    public class CommandLineTests
    {
        /// <summary>
        /// Kept so that a refused parse can be asked for its error message.
        /// </summary>
        private readonly ArgsParserCustomChecker _customChecker;
        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test parses with a fresh
        /// service.
        /// </summary>
        private readonly ArgsParserService _service;

        /// <summary>
        /// Joined as the container joins them, with the checkers in its scan order.
        /// </summary>
        public CommandLineTests()
        {
            // One path checker is shared by the createMup and log file checkers. One reader and
            // one decoder are shared by the resolution checker and its validator.
            var pathChecker = new PathSecureLocationChecker();
            var reader = new DisplaySettingReader();
            var decoder = new DisplaySettingDecoder();
            _customChecker = new ArgsParserCustomChecker(new ICustomParserChecker[]
            {
                new CreateMupModeCustomChecker(pathChecker, new MupFileExistenceChecker(new MupFileLocator(new InstallerLocator(), new FileLocator()))),
                new LanguageCustomChecker(new LanguageCollector()),
                new LogFileCustomChecker(pathChecker),
                new MupModeCustomChecker(),
                new ResCodeCustomChecker(new DisplaySettingValidator(reader, decoder), reader, decoder),
            });
            _service = new ArgsParserService(new ArgsPreparer(), _customChecker);
        }

        /// <summary>
        /// Splits on single spaces, so two spaces in a row would produce an empty argument.
        /// ParseResult must run before ParserSummaryResult is read.
        /// </summary>
        private ParserResultType? Parse(string commandLine)
        {
            _service.RawArgs = commandLine.Split(' ');
            _service.ParseResult();
            return _service.ParserSummaryResult;
        }

        /// <summary>
        /// The dash, combined short and slash forms must all set the same three switches.
        /// </summary>
        [Theory]
        [InlineData("-s -f --noExtras")]
        [InlineData("-sf /noExtras")]
        [InlineData("/s /f /noExtras")]
        public void SilentSwitches_ParseInEveryForm(string commandLine)
        {
            Assert.Equal(ParserResultType.Parsed, Parse(commandLine));
            var switches = _service.ParsedSwitches;
            Assert.True(switches.SilentMode && switches.SilentFreshMode && switches.NoExtras);
        }

        /// <summary>
        /// The long, short and slash help forms must all parse and set Help.
        /// </summary>
        [Theory]
        [InlineData("--help")]
        [InlineData("-?")]
        [InlineData("/?")]
        public void HelpForms_SetHelp(string commandLine)
        {
            Assert.Equal(ParserResultType.Parsed, Parse(commandLine));
            Assert.True(_service.ParsedSwitches.Help);
        }

        /// <summary>
        /// Here user32 is missing, so no display mode is read and the list after the message is empty.
        /// </summary>
        [Theory]
        [InlineData("-p -s", null)]
        [InlineData("--res 1920x1080", nameof(Lang.CommandLineParser_ResolutionCodeError))]
        [InlineData("--createMup package.txt", nameof(Lang.CommandLineParser_CreateMupModeInvalidFormat))]
        [InlineData("-g xx-XX", nameof(Lang.CommandLineParser_LanguageCodeError))]
        public void BadCommandLines_AreRefusedWithTheirMessage(string commandLine, string messageKey)
        {
            Assert.Equal(ParserResultType.NotParsed, Parse(commandLine));
            // A null key stands for the generic invalid-parameters message, which is what "-p -s"
            // gets. StartsWith allows more text after the message.
            Assert.StartsWith(Lang.ResourceManager.GetString(messageKey ?? nameof(Lang.CommandLineParser_InvalidCmdParameters)), _customChecker.GetErrorMessageOnError());
        }

        [Fact]
        public void LogFileLocator_AddsTheReportAndMupLogFiles()
        {
            // --report and the LOGFILE value after -v each add a log path. The expected order is
            // the default path, then report.log, then mup.txt.
            Assert.Equal(ParserResultType.Parsed, Parse("--report report.log -v LOGFILE=mup.txt"));
            var locator = new LogFileLocator(_service);
            Assert.Equal(new[] { locator.DefaultLogFilePath, "report.log", "mup.txt" }, locator.LogFilePaths);
        }
    }
}
