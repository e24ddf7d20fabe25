/*
 * Sets the design information of a Display INF object: its design type comes from the info set,
 * and a DCH file also gets the purpose chosen by the purpose definer. The design is read through
 * the object's InfFileInfoSet, so the factory must have set it before this runs.
 */
using System;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxPurposeDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.InfFileDesignDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.DisplayInfFileLoader.Loaders
{
    public class GfxDesignInfoLoader : IDisplayLoader
    {
        private readonly IInfFileDesignDefiner _infFileDesignDefiner;
        private readonly IGfxDchPurposeDefiner _gfxDchPurposeDefiner;

        public GfxDesignInfoLoader(IInfFileDesignDefiner infFileDesignDefiner, IGfxDchPurposeDefiner gfxDchPurposeDefiner)
        {
            _infFileDesignDefiner = infFileDesignDefiner ?? throw new ArgumentNullException(nameof(infFileDesignDefiner));
            _gfxDchPurposeDefiner = gfxDchPurposeDefiner ?? throw new ArgumentNullException(nameof(gfxDchPurposeDefiner));
        }

        /// <summary>
        /// Sets DesignType, then the purpose of a DCH file. The purpose definer logs any other
        /// design as an error, so it runs for DCH files only.
        /// </summary>
        public void Load(DisplayInfFile displayInfFile)
        {
            if (displayInfFile == null)
            {
                throw new ArgumentNullException(nameof(displayInfFile));
            }

            // DesignType is assigned before the check below, so the check sees the value just
            // defined.
            displayInfFile.DesignType = _infFileDesignDefiner.Define(displayInfFile.InfFileInfoSet);
            // For any other design, DchPurpose keeps its Unknown initializer and IsLegacyInfFile
            // returns true.
            if (displayInfFile.DesignType == InfFileDesignType.Dch)
            {
                displayInfFile.DchPurpose = _gfxDchPurposeDefiner.Define(displayInfFile);
            }
        }
    }
}
