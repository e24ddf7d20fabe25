/*
 * INF model for the Extension setup class; it adds nothing to InfFileBase.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    public class ExtensionInfFile : InfFileBase
    {
        public override DeviceSetupClassType SetupClassType => DeviceSetupClassType.Extension;
    }
}
