/*
 * INF model for the Media setup class, with the Intel audio driver flag that AudioDriverInfoLoader
 * sets.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    public class MediaInfFile : InfFileBase
    {
        public override DeviceSetupClassType SetupClassType => DeviceSetupClassType.Media;

        public bool IsIntelAudioDriver { get; set; }
    }
}
