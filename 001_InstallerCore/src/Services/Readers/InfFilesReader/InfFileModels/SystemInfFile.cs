/*
 * INF model for the System setup class; it adds nothing to InfFileBase.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    public class SystemInfFile : InfFileBase
    {
        public override DeviceSetupClassType SetupClassType => DeviceSetupClassType.System;
    }
}
