/*
 * Declares the installer's command-line options for the CommandLineParser library. Each Option
 * attribute gives a short and/or long name, and the help text is looked up in Lang under the given
 * resource name, so help appears in the UI language. The class also implements the passive, silent
 * and MUP mode switch interfaces. Properties without an Option attribute are not bound from the
 * arguments and keep their defaults unless other code sets them. Hidden options parse normally but
 * are left out of the generated help.
 */
using CommandLine;
using Installer.Core.Resources.Languages;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches
{
    public class Switches : IPassiveModeSwitches, ISilentModeSwitches, IMupModeSwitches
    {
        public bool PassiveMode { get; set; }

        public bool SilentMode { get; set; }

        public bool SilentFreshMode { get; set; }

        public bool NoExtras { get; set; }

        /// <summary>
        /// MupModeCustomChecker reads this and requires it to contain EXTRACTDRIVERS or LOGFILE;
        /// LogFileCustomChecker extracts the path that follows LOGFILE=.
        /// </summary>
        public string SpecialMupMode { get; set; }

        /// <summary>
        /// Takes a path value, which LogFileCustomChecker requires to have a .log, .txt or .tmp
        /// extension and a location IsSafeLocation accepts.
        /// </summary>
        [Option("report", HelpText = nameof(Lang.CommandLineParser_ReportHelpTxt), ResourceType = typeof(Lang))]
        public string Report { get; set; }

        /// <summary>
        /// Plain flags become true when present. After ArgsPreparer, /b becomes -b and /reboot
        /// becomes --reboot, and both reach this property.
        /// </summary>
        [Option('b', "reboot", HelpText = nameof(Lang.CommandLineParser_RebootHelpTxt), ResourceType = typeof(Lang))]
        public bool RebootRequired { get; set; }

        [Option('o', "overwrite", HelpText = nameof(Lang.CommandLineParser_OverwriteHelpTxt), ResourceType = typeof(Lang))]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Hidden from help, like nouninstall, autoinstall, nobackground and createMup, but still
        /// accepted on the command line.
        /// </summary>
        [Option('u', "uninstall", Hidden = true, HelpText = nameof(Lang.CommandLineParser_UninstallHelpTxt), ResourceType = typeof(Lang))]
        public bool Uninstall { get; set; }

        [Option("nouninstall", Hidden = true, HelpText = nameof(Lang.CommandLineParser_NoUninstallHelpTxt), ResourceType = typeof(Lang))]
        public bool NoUninstall { get; set; }

        /// <summary>
        /// Has a short name only. LanguageCustomChecker compares the value with the names of the
        /// cultures found, such as en-US.
        /// </summary>
        [Option('g', MetaValue = "<lcid>", HelpText = nameof(Lang.CommandLineParser_LanguageCodeHelpTxt), ResourceType = typeof(Lang))]
        public string LanguageCode { get; set; }

        [Option("unsigned", HelpText = nameof(Lang.CommandLineParser_DigitalSignatureHelpTxt), ResourceType = typeof(Lang))]
        public bool DisableDigitalSignatureVerification { get; set; }

        [Option("nodrv", HelpText = nameof(Lang.CommandLineParser_NoDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool NoDriver { get; set; }

        [Option("nogfxdrv", Required = false, Default = false, HelpText = nameof(Lang.CommandLineParser_NoGfxDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool NoGfxDriver { get; set; }

        [Option("autoinstall", Required = false, Default = null, Hidden = true, HelpText = nameof(Lang.CommandLineParser_AutoInstallModeHelpTxt), ResourceType = typeof(Lang))]
        public string AutoInstallMode { get; set; }

        [Option("ver", HelpText = nameof(Lang.CommandLineParser_VersionHelpTxt), ResourceType = typeof(Lang))]
        public bool ShowVersion { get; set; }

        /// <summary>
        /// Checked by ResCodeCustomChecker; the MetaValue only shapes how the value is shown in the
        /// help text.
        /// </summary>
        [Option("res", MetaValue = "<axbxcxd>", Required = false, Default = null, HelpText = nameof(Lang.CommandLineParser_ResolutionChangeHelpTxt), ResourceType = typeof(Lang))]
        public string ResCode { get; set; }

        /// <summary>
        /// Help is an ordinary bool since the parser's AutoHelp is turned off.
        /// </summary>
        [Option('?', "help", Default = false, HelpText = nameof(Lang.CommandLineParser_HelpText), ResourceType = typeof(Lang))]
        public bool Help { get; set; }

        [Option("nobackground", Hidden = true, HelpText = nameof(Lang.CommandLineParser_NoBackgroundHelpTxt), ResourceType = typeof(Lang))]
        public bool ForceStaticBackground { get; set; }

        /// <summary>
        /// The value must pass CreateMupModeCustomChecker's zip-extension, location and MUP-file
        /// checks in that order.
        /// </summary>
        [Option("createMup", Hidden = true, Default = null, HelpText = nameof(Lang.CommandLineParser_CreateMupHelpTxt), ResourceType = typeof(Lang))]
        public string CreateMupMode { get; set; }

        /// <summary>
        /// The five driver-type flags that start here are independent booleans, and nothing in this
        /// class stops more than one being set.
        /// </summary>
        [Option("integrated", HelpText = nameof(Lang.CommandLineParser_IntegratedDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool IntegratedDriverOnly { get; set; }

        [Option("discrete", HelpText = nameof(Lang.CommandLineParser_DiscreteDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool DiscreteDriverOnly { get; set; }

        [Option("unified", HelpText = nameof(Lang.CommandLineParser_UnifiedDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool UnifiedDriverOnly { get; set; }

        [Option("onecore", HelpText = nameof(Lang.CommandLineParser_OneCoreDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool OneCoreDriverOnly { get; set; }

        [Option("legacy", HelpText = nameof(Lang.CommandLineParser_LegacyDriverHelpTxt), ResourceType = typeof(Lang))]
        public bool LegacyDriverOnly { get; set; }
    }
}
