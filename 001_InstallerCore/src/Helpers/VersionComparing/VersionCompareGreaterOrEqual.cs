using System;

namespace Installer.Core.Helpers.VersionComparing
{
    public class VersionCompareGreaterOrEqual : VersionComparer
    {
        private readonly Version _minVersion;

        /// <summary>
        /// A null bound throws here rather than at the first comparison.
        /// </summary>
        public VersionCompareGreaterOrEqual(Version minVersion)
        {
            _minVersion = minVersion ?? throw new ArgumentNullException(nameof(minVersion));
        }

        /// <summary>
        /// The bound is inclusive, so a version equal to it passes.
        /// </summary>
        public override bool IsSatisfied(Version version) => CompareToRule(version, _minVersion) >= 0;

        public override string ToString() => $"at least {_minVersion}";
    }
}
