namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager.SubDriverResourcesManagers
{
    /// <summary>
    /// Driver archives beside the installer, extracted to the temporary folder.
    /// </summary>
    public interface IEmbeddedDriversResourcesManager : IResourcesManager
    {
    }
}
