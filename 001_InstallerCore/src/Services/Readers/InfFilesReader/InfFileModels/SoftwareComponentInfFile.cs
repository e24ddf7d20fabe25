/*
 * INF model for the SoftwareComponent setup class; it adds nothing to InfFileBase.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    public class SoftwareComponentInfFile : InfFileBase
    {
        public override DeviceSetupClassType SetupClassType => DeviceSetupClassType.SoftwareComponent;
    }
}
