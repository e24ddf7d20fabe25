using System.Collections.Generic;

namespace Installer.Core.Models.InfFileApiModels.Directives
{
    /// <summary>
    /// One line of an INF section: its key and the fields after the equals sign.
    /// </summary>
    public class DirectiveBase
    {
        public string SectionName { get; set; }

        public string Key { get; set; }

        public IList<string> Values { get; set; } = new List<string>();
    }
}
