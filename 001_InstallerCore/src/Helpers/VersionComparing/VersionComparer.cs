using System;

namespace Installer.Core.Helpers.VersionComparing
{
    /// <summary>
    /// A rule on a version. ToString describes the rule.
    /// </summary>
    public abstract class VersionComparer
    {
        public abstract bool IsSatisfied(Version version);

        /// <summary>
        /// Compares only the parts the rule's version gives, so 6.3.9600.0 counts as equal to 6.3.
        /// </summary>
        protected static int CompareToRule(Version version, Version ruleVersion)
        {
            var ruleParts = ruleVersion.Build < 0 ? 2 : ruleVersion.Revision < 0 ? 3 : 4;
            return Version.Parse(version.ToString(ruleParts)).CompareTo(ruleVersion);
        }
    }
}
