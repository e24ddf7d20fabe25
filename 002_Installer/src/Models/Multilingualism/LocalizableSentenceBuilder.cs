using System;
using System.Collections.Generic;
using System.Linq;
using CommandLine;
using CommandLine.Text;
using Installer.Core.Resources.Languages;

namespace Installer.Models.Multilingualism
{
    /// <summary>
    /// The command-line help texts in the language of the user interface. Each parsing error is
    /// shown as the switch or value it concerns, under the heading that the parameters are not
    /// valid.
    /// </summary>
    public class LocalizableSentenceBuilder : SentenceBuilder
    {
        public override Func<string> RequiredWord => () => Lang.CommandLineParser_RequiredWord;

        public override Func<string> OptionGroupWord => () => Lang.CommandLineParser_OptionGroupWord;

        public override Func<string> ErrorsHeadingText => () => Lang.CommandLineParser_InvalidCmdParameters;

        public override Func<string> UsageHeadingText => () => Lang.CommandLineParser_UsageHeading;

        public override Func<bool, string> HelpCommandText => _ => Lang.CommandLineParser_HelpText;

        public override Func<bool, string> VersionCommandText => _ => Lang.CommandLineParser_VersionHelpTxt;

        public override Func<Error, string> FormatError => error => error switch
        {
            TokenError tokenError => tokenError.Token,
            NamedError namedError => namedError.NameInfo.NameText,
            _ => error.Tag.ToString()
        };

        public override Func<IEnumerable<MutuallyExclusiveSetError>, string> FormatMutuallyExclusiveSetErrors =>
            errors => string.Join(", ", errors.Select(e => e.NameInfo.NameText));
    }
}
