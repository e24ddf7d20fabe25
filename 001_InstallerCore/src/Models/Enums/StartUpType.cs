namespace Installer.Core.Models.Enums
{
    public enum StartUpType
    {
        DebugVisualStudio,
        WindowsExplorer,
        CommandLinePrompt,
        WindowsPowerShell,
        /// <summary>
        /// Undefined is last, with value 4. The default value is DebugVisualStudio, not Undefined.
        /// </summary>
        Undefined
    }
}
