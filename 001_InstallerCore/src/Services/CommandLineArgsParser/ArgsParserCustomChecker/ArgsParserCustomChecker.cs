/*
 * Runs each registered command-line checker over the parsed switches, in the order the injected
 * sequence yields them, and stops at the first failure. That checker's message is kept for
 * GetErrorMessageOnError.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;
using System.Collections.Generic;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker
{
    public class ArgsParserCustomChecker : IArgsParserCustomChecker
    {
        private readonly IEnumerable<ICustomParserChecker> _customParserCheckers;
        /// <summary>
        /// Holds the message of the most recent failure and starts as the generic
        /// invalid-parameters text. A caller also reads the last stored value when a checker threw.
        /// </summary>
        private string _messageOnError = Lang.CommandLineParser_InvalidCmdParameters;

        public ArgsParserCustomChecker(IEnumerable<ICustomParserChecker> customParserCheckers)
        {
            _customParserCheckers = customParserCheckers;
        }

        public bool IsCustomParseSuccessful(Switches switches)
        {
            try
            {
                foreach (var checker in _customParserCheckers)
                {
                    if (checker.IsParsingSuccessful(switches))
                    {
                        continue;
                    }

                    // If the failing checker returns null, the generic text is used instead.
                    _messageOnError = checker.GenerateMessageOnError() ?? Lang.CommandLineParser_InvalidCmdParameters;
                    return false;
                }

                return true;
            }

            catch (Exception)
            {
                // An exception from any checker counts as a failure but leaves the stored message
                // unchanged.
                return false;
            }
        }

        public string GetErrorMessageOnError()
        {
            return _messageOnError;
        }
    }
}
