using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Directives;

namespace Installer.Core.Models.InfFileApiModels.Sections
{
    public class SectionBase
    {
        public SectionBase()
        {
        }

        /// <summary>
        /// Shares the source's directive collection rather than copying it, so a change through one
        /// object shows in the other.
        /// </summary>
        protected SectionBase(SectionBase section)
        {
            SectionName = section.SectionName;
            Directives = section.Directives;
        }

        public string SectionName { get; set; }

        /// <summary>
        /// Starts as an empty list, so it is null only when set to null.
        /// </summary>
        public ICollection<DirectiveBase> Directives { get; set; } = new List<DirectiveBase>();
    }
}
