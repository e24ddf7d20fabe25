using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System.Linq;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker {
    /// <summary>
    /// A second check for argument combinations the parser accepted. The error message has meaning
    /// only after a failed check.
    /// </summary>
    public interface IArgsParserCustomChecker
    {
        /// <summary>
        ///     Checks if parsing result that may indicate that the result from parser is right, but may be exposed to mistakes regarding overall arguments in use
        /// </summary>
        public bool IsCustomParseSuccessful(Switches switches);

        /// <summary>
        ///     If check on the parsing result has failed, this method may help to return the error message
        /// </summary>
        public string GetErrorMessageOnError();
    }
}
