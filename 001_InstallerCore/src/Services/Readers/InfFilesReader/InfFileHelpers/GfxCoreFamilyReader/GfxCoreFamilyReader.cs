/*
 * Maps a graphics product family to a core generation. Named families are assigned a generation
 * explicitly, and any other value falls back to a range test on its underlying integer.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader
{
    public class GfxCoreFamilyReader : IGfxCoreFamilyReader
    {
        public GfxCoreFamily GetCoreFamily(GfxProductFamily productFamily)
        {
            GfxCoreFamily coreFamily = GfxCoreFamily.GenUnknown;
            // A family listed in a case gets that generation no matter where its integer value
            // falls in the default branch's ranges.
            switch(productFamily)
            {
                case GfxProductFamily.Skylake:
                case GfxProductFamily.Kabylake:
                case GfxProductFamily.Coffeelake:
                case GfxProductFamily.Willowview:
                case GfxProductFamily.Broxton:
                case GfxProductFamily.Geminilake:
                case GfxProductFamily.Glenview:
                case GfxProductFamily.Goldwaterlake:
                case GfxProductFamily.Cannonlake:
                case GfxProductFamily.CnxG:
                    coreFamily = GfxCoreFamily.Gen9;
                    break;
                case GfxProductFamily.Icelake:
                case GfxProductFamily.Lakefield:
                case GfxProductFamily.Jasperlake:
                case GfxProductFamily.Rocketlake:
                case GfxProductFamily.IGFX_38:
                case GfxProductFamily.IGFX_39:
                case GfxProductFamily.IGFX_40:
                    coreFamily = GfxCoreFamily.Gen11;
                    break;
                case GfxProductFamily.Tigerlake:
                case GfxProductFamily.Dg1:
                case GfxProductFamily.IGFX_37:
                    coreFamily = GfxCoreFamily.Gen12;
                    break;
                default:
                    // Reached by families with no case above, such as Unknown, Amberlake,
                    // Cometlake, Whiskeylake, Ryefield, ML and LL, all of which
                    // GfxProductFamilyReader can return. The integer value decides the result: for
                    // example, 13 gives Gen9, 14 and 18 give Gen11, and 19 or more gives Gen12.
                    // Negative values also give Gen9.
                    if ((int)productFamily < 14)
                    {
                        coreFamily = GfxCoreFamily.Gen9;
                    }
                    else if ((int)productFamily < 19)
                    {
                        coreFamily = GfxCoreFamily.Gen11;
                    }
                    else
                    {
                        coreFamily = GfxCoreFamily.Gen12;
                    }
                    break;

            }
            return coreFamily;
        }
    }
}
