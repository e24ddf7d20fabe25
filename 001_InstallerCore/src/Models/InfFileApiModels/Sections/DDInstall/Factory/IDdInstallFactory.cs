/*
 * Builds a DDInstall section model from a section name alone.
 */
namespace Installer.Core.Models.InfFileApiModels.Sections.DDInstall.Factory
{
    public interface IDdInstallFactory
    {
        IDdInstallSection CreateDDInstallSection(string sectionName);
    }
}
