using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs
{
    /// <summary>
    /// Holds the lines "file-list-section = dirid[, subdir]" and "DefaultDestDir = dirid[, subdir]"
    /// as read; the info set is not needed to read them.
    /// </summary>
    public class DestinationDirsSection : SectionBase
    {
        public DestinationDirsSection(SectionBase section, InfFileInfoSet infFileInfoSet) : base(section)
        {
        }
    }
}
