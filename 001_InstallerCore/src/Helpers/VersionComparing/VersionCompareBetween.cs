using System;

namespace Installer.Core.Helpers.VersionComparing
{
    /// <summary>
    /// Both bounds are included.
    /// </summary>
    public class VersionCompareBetween : VersionComparer
    {
        private readonly Version _minVersion;
        private readonly Version _maxVersion;

        public VersionCompareBetween(Version minVersion, Version maxVersion)
        {
            _minVersion = minVersion ?? throw new ArgumentNullException(nameof(minVersion));
            _maxVersion = maxVersion ?? throw new ArgumentNullException(nameof(maxVersion));
        }

        /// <summary>
        /// Both bounds are inclusive. A version equal to the lower or the upper bound passes, and
        /// anything outside them fails.
        /// </summary>
        public override bool IsSatisfied(Version version) =>
            CompareToRule(version, _minVersion) >= 0 && CompareToRule(version, _maxVersion) <= 0;

        /// <summary>
        /// Used in messages as text such as "between 1.0 and 2.0".
        /// </summary>
        public override string ToString() => $"between {_minVersion} and {_maxVersion}";
    }
}
