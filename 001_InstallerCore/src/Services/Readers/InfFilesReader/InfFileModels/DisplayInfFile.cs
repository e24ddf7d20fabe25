using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileModels
{
    public class DisplayInfFile : InfFileBase
    {
        public override DeviceSetupClassType SetupClassType => DeviceSetupClassType.Display;

        public bool IsGfxDriver { get; set; }

        public InfFileDesignType DesignType { get; set; }

        /// <summary>
        /// Defined for DCH files only; Unknown for every other design.
        /// </summary>
        public GfxDchInfFilePurpose DchPurpose { get; set; } = GfxDchInfFilePurpose.Unknown;

        /// <summary>
        /// Every design other than DCH counts as legacy.
        /// </summary>
        public bool IsLegacyInfFile() => DesignType != InfFileDesignType.Dch;
    }
}
