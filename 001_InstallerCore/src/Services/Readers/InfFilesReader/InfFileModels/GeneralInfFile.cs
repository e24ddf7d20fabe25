using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    /// <summary>
    /// Fallback for setup classes that have no class of their own.
    /// </summary>
    public class GeneralInfFile : InfFileBase
    {
        public override DeviceSetupClassType SetupClassType => DeviceSetupClassType.General;
    }
}
