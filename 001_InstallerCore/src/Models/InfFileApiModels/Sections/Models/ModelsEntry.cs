using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models
{
    /// <summary>
    /// One line "device-description = install-section-name[, hw-id][, compatible-id, ...]".
    /// </summary>
    public class ModelsEntry
    {
        private static readonly IIdentifierFactory Identifiers = new IdentifierFactory();

        public ModelsEntry(DirectiveBase directive)
        {
            // Null when the line has no values.
            InstallSectionName = directive.Values.FirstOrDefault();
            // The second value is the hardware ID.
            HardwareId = Identifiers.CreateIdentifier(directive.Values.ElementAtOrDefault(1));
            // Values past the second are compatible IDs. For "Dev = Sec, A, B, C", A is the
            // hardware ID and B and C are compatible IDs. Any the factory returns null for are
            // dropped.
            CompatibleIds = directive.Values.Skip(2).Select(Identifiers.CreateIdentifier).Where(id => id != null).ToList();
        }

        public string InstallSectionName { get; }

        /// <summary>
        /// Null when the line gives no hardware ID.
        /// </summary>
        public IIdentifier HardwareId { get; }

        public IList<IIdentifier> CompatibleIds { get; }
    }
}
