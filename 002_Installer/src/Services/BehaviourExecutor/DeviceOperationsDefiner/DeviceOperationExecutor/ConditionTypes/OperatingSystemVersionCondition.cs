/*
 * A condition that hands the running OS version to a version comparer chosen by a factory: equal
 * to a version, at least a version, or between two versions. The comparer decides the result, and
 * its own text forms the description.
 */
using System;
using Installer.Core.Helpers.VersionComparing;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes
{
    public class OperatingSystemVersionCondition : Condition
    {
        private readonly VersionComparer _versionComparer;

        private OperatingSystemVersionCondition(VersionComparer versionComparer, bool isNegativeTest = false) : base(isNegativeTest)
        {
            _versionComparer = versionComparer;
        }

        public static OperatingSystemVersionCondition IsSpecificSystem(Version systemVersion) => new OperatingSystemVersionCondition(new VersionCompareEqual(systemVersion));

        /// <summary>
        /// For example, with 6.2 as the minimum, a system reporting 10.0 passes and one reporting
        /// 6.1 fails, given that the comparer orders versions normally.
        /// </summary>
        public static OperatingSystemVersionCondition SystemVersionAtLeast(Version systemVersion)
            => new OperatingSystemVersionCondition(new VersionCompareGreaterOrEqual(systemVersion));

        public static OperatingSystemVersionCondition SystemVersionBetween(Version minSystem, Version maxSystem)
            => new OperatingSystemVersionCondition(new VersionCompareBetween(minSystem, maxSystem));

        public override string ToString() => $"Operating system version condition: {_versionComparer}";

        protected override bool IsPositiveConditionSatisfied()
        {
            // The version is read again on each evaluation rather than stored when the condition
            // is built.
            var systemVersion = GetCurrentSystemVersion();
            return _versionComparer.IsSatisfied(systemVersion);
        }

        private static Version GetCurrentSystemVersion() => Environment.OSVersion.Version;
    }
}
