/*
 * Graphics core generations as uint values: Gen9 to Gen12 take 1 to 4, and unknown is 0.
 */
using System;
// ReSharper disable InconsistentNaming

namespace Installer.Core.Models.Enums
{
    [Flags]
    public enum GfxCoreFamily : uint
    {
        GenUnknown = 0,
        Gen9 = 1,
        Gen10 = 2,
        Gen11 = 3,
        Gen12 = 4
    }
}
