/*
 * Graphics product families as uint values, counted upward from Unknown at 0. The values are
 * sequential integers rather than single bits.
 */
using System;
// ReSharper disable InconsistentNaming

namespace Installer.Core.Models.Enums
{
    [Flags]
    public enum GfxProductFamily : uint
    {
        Unknown = 0,
        Skylake = 1,
        Kabylake = 2,
        Whiskeylake = 3,
        Amberlake = 4,
        Coffeelake = 5,
        Cometlake = 6,
        Willowview = 7,
        Broxton = 8,
        Geminilake = 9,
        Glenview = 10,
        Goldwaterlake = 11,
        Cannonlake = 12,
        CnxG = 13,
        Icelake = 14,
        Lakefield = 15,
        Jasperlake = 16,
        /// <summary>
        /// Elkhartlake shares 16 with Jasperlake, so the two compare equal, and converting 16 to a
        /// name can give either one.
        /// </summary>
        Elkhartlake = 16,
        Tigerlake = 17,
        Ryefield = 18,
        Dg1 = 19,
        Rocketlake = 20,
        IGFX_37 = 21,
        IGFX_38 = 22,
        IGFX_39 = 23,
        IGFX_40 = 24,
        ML = 25,
        LL = 26,
    }
}
