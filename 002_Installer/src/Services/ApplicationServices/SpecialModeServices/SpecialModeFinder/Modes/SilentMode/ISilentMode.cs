namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode
{
    /// <summary>
    /// Marker for the silent mode. It adds nothing to IMode.
    /// </summary>
    public interface ISilentMode : IMode
    {
    }
}
