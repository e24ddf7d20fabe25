/*
 * INF file design kinds; Unknown is zero and thus the default.
 */
namespace Installer.Core.Models.Enums
{
    public enum InfFileDesignType
    {
        Unknown,
        Dc,
        Dch,
    }
}
