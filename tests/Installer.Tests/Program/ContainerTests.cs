/*
 * Resolves the argument parser from the shared container and checks that raw arguments parse into
 * switches, first slash, short and long forms together, then a language option on its own.
 */
using Autofac;
using CommandLine;
using Installer.Core.Services.CommandLineArgsParser;
using Xunit;

namespace Installer.Tests.Program
{
    public class ContainerTests
    {
        [Fact]
        public void TheContainerBuilds_AndItsParserParsesTheCommandLine()
        {
            var argsParserService = ContainerConfig.Container.Resolve<IArgsParserService>();
            // The asserts expect /s to set SilentMode, -f to set SilentFreshMode and the token
            // after --report to become Report.
            argsParserService.RawArgs = new[] { "/s", "-f", "--report", "report.log" };

            // ParseResult reads RawArgs, so the property must be set before this call.
            argsParserService.ParseResult();

            Assert.Equal(ParserResultType.Parsed, argsParserService.ParserSummaryResult);
            Assert.True(argsParserService.ParsedSwitches.SilentMode);
            Assert.True(argsParserService.ParsedSwitches.SilentFreshMode);
            Assert.Equal("report.log", argsParserService.ParsedSwitches.Report);
        }

        /// <summary>
        /// The test's output folder holds the en-US satellite, as the program's folder does.
        /// </summary>
        [Fact]
        public void TheShippedLanguage_IsAccepted()
        {
            var argsParserService = ContainerConfig.Container.Resolve<IArgsParserService>();
            argsParserService.RawArgs = new[] { "-g", "en-US" };

            argsParserService.ParseResult();

            Assert.Equal(ParserResultType.Parsed, argsParserService.ParserSummaryResult);
        }
    }
}
