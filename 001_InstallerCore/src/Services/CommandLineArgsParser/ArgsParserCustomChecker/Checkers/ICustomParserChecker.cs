using System.Linq;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    /// <summary>
    /// A single rule over the parsed Switches. Call GenerateMessageOnError only after
    /// IsParsingSuccessful returned false.
    /// </summary>
    public interface ICustomParserChecker
    {
        /// <summary>
        ///     Determines whether parameters from parser are congruent with parser requirements
        /// </summary>
        public bool IsParsingSuccessful(Switches switches);

        /// <summary>
        ///     If check on the parsing result has not passed, this method may help to return the error message
        /// </summary>
        public string GenerateMessageOnError();
    }
}
