namespace Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors
{
    /// <summary>
    /// Gives the selector a name of its own, under which the container registers it.
    /// </summary>
    public interface IDisplayDriverStoreInfSelector : IDriverStoreInfSelector
    {
    }
}
