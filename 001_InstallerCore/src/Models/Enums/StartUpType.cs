namespace Installer.Core.Models.Enums
{
    public enum StartUpType
    {
        DebugVisualStudio,
        WindowsExplorer,
        CommandLinePrompt,
        WindowsPowerShell,
        /// <summary>
        /// Undefined has value 4. The default value is DebugVisualStudio, not Undefined.
        /// </summary>
        Undefined,
        Quiet
    }
}
