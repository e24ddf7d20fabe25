namespace Installer.Models.Enums
{
    /// <summary>
    /// The step lit in the main window's step bar; None hides the bar.
    /// </summary>
    public enum LoadingBarStepType
    {
        None,
        PreInstall,
        Setup,
        Install,
        Done
    }
}
