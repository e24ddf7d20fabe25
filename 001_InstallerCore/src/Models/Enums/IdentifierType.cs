/*
 * Identifier kinds PNP and PCI, with Unknown as the last value.
 */
namespace Installer.Core.Models.Enums
{
    public enum IdentifierType
    {
        PNP,
        PCI,
        Unknown
    }
}
