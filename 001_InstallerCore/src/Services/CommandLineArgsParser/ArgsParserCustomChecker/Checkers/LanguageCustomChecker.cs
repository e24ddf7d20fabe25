/*
 * Accepts the -g value only when it names one of the cultures the language collector found;
 * otherwise it builds an error that lists those culture names.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.LanguageCollector;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    public class LanguageCustomChecker : ICustomParserChecker
    {
        private readonly ILanguageCollector _languageCollector;

        public LanguageCustomChecker(ILanguageCollector languageCollector)
        {
            _languageCollector = languageCollector ?? throw new ArgumentNullException(nameof(languageCollector));
        }


        public string GenerateMessageOnError()
        {
            var message = Lang.CommandLineParser_LanguageCodeError + Environment.NewLine;
            List<string> cultureNames = _languageCollector.SupportedCultures.Select(culture => culture.Name).ToList();

            // For example, with de-DE and fr-FR found the message ends in "de-DE,fr-FR"; with none
            // found, nothing follows the newline.
            return message + string.Join(',', cultureNames);
        }

        public bool IsParsingSuccessful(Switches switches)
        {
            if (switches == null)
            {
                throw new ArgumentNullException(nameof(switches));
            }

            var languageCodeStr = switches.LanguageCode;

            // An absent -g passes. Matching uses culture names and ignores case, so "de-de"
            // matches de-DE.
            return languageCodeStr == null || _languageCollector.SupportedCultures.Any(culture => culture.Name.Equals(languageCodeStr, StringComparison.OrdinalIgnoreCase));
        }
    }
}
