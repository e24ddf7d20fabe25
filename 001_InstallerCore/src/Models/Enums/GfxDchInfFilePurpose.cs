namespace Installer.Core.Models.Enums
{
    // This enum is used to differentiate Software Component InstallerPackages (SC Inf Files) - v14 doesn't create a difference between both packages (both inf files are named igcc_dch.inf)
    // *! If there is a third SC needed, keep an eye on V14 - the 3rd inf may already been placed in there
    public enum GfxDchInfFilePurpose
    {
        Integrated, // install file for integrated GPU intel(R) Media SDK contents
        Discrete, // install file for discrete GPU
        Unified, // install file for integrated and discrete GPU
        /// <summary>
        /// Unknown has value 3. A purpose inserted before it would shift its value.
        /// </summary>
        Unknown
    }
}
