using System;

namespace Installer.Core.Helpers.VersionComparing
{
    public class VersionCompareEqual : VersionComparer
    {
        private readonly Version _version;

        /// <summary>
        /// A null version throws here, so IsSatisfied never compares against null.
        /// </summary>
        public VersionCompareEqual(Version version)
        {
            _version = version ?? throw new ArgumentNullException(nameof(version));
        }

        /// <summary>
        /// Passes only when CompareToRule reports zero.
        /// </summary>
        public override bool IsSatisfied(Version version) => CompareToRule(version, _version) == 0;

        public override string ToString() => $"equal to {_version}";
    }
}
