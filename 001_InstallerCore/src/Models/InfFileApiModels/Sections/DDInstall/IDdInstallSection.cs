/*
 * Read-only view of one DDInstall section: its name, its section type, the INF file info it
 * belongs to, and its base section.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.DDInstall
{
    public interface IDdInstallSection
    {
        string SectionName { get; }

        DDInstallSectionType DDInstallSectionType { get; }

        InfFileInfoSet InfFileInfo { get; }

        SectionBase SectionBase { get; }
    }
}
