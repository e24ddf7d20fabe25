/*
 * Switch definitions for three run modes, written as interfaces whose properties carry
 * CommandLineParser Option attributes that a switches type picks up by implementing them. Help
 * texts are resource keys resolved through the Lang resource type.
 */
using CommandLine;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches
{
    public interface IMupModeSwitches
    {
        /// <summary>
        /// Short option -v only, hidden from generated help; MetaValue names its value in the usage
        /// text.
        /// </summary>
        [Option('v',
            MetaValue = "MupCmd",
            Hidden = true
        )]
        public string SpecialMupMode { get; set; }
    }

    public interface IPassiveModeSwitches
    {
        /// <summary>
        /// SetName groups options, and options from different sets can't be combined, so --passive
        /// together with --silent fails parsing.
        /// </summary>
        [Option('p',
            "passive",
            Required = false,
            HelpText = "CommandLineParser_PassiveModeHelpTxt",
            ResourceType = typeof(Resources.Languages.Lang),
            SetName = "PassiveMode")]
        public bool PassiveMode { get; set; }
    }

    public interface ISilentModeSwitches
    {
        [Option('s',
            "silent",
            Required = false,
            HelpText = "CommandLineParser_SilentModeHelpTxt",
            ResourceType = typeof(Resources.Languages.Lang),
            SetName = "SilentMode")]
        public bool SilentMode { get; set; }

        /// <summary>
        /// -f and --noExtras share the SilentMode set, so they can be given alongside -s.
        /// </summary>
        [Option('f',
            "fresh",
            Required = false,
            HelpText = "CommandLineParser_SilentModeFreshInstallHelpTxt",
            ResourceType = typeof(Resources.Languages.Lang),
            SetName = "SilentMode")]
        public bool SilentFreshMode { get; set; }

        [Option("noExtras",
            Required = false,
            HelpText = "CommandLineParser_SilentModeNoExtras",
            ResourceType = typeof(Resources.Languages.Lang),
            SetName = "SilentMode")]
        public bool NoExtras { get; set; }
    }
}
