namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager.SubDriverResourcesManagers
{
    /// <summary>
    /// Driver folders already unpacked beside the installer, used where they are.
    /// </summary>
    public interface IUnpackedDriversResourcesManager : IResourcesManager
    {
    }
}
