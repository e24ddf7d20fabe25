/*
 * A condition comparing the operating system's bitness with an expected value. The factories build
 * only positive tests for 32-bit or 64-bit, and the current bitness is read fresh on each check.
 */
using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes
{
    public class OperatingSystemArchitectureCondition : Condition
    {
        private enum SystemArchitecture
        {
            System32Bit,
            System64Bit
        }

        private readonly SystemArchitecture _expectedArchitecture;

        private OperatingSystemArchitectureCondition(SystemArchitecture expectedArchitecture, bool isNegativeTest = false) : base(isNegativeTest)
        {
            _expectedArchitecture = expectedArchitecture;
        }

        public static OperatingSystemArchitectureCondition Is32BitSystem() => new OperatingSystemArchitectureCondition(SystemArchitecture.System32Bit);

        public static OperatingSystemArchitectureCondition Is64BitSystem() => new OperatingSystemArchitectureCondition(SystemArchitecture.System64Bit);

        public override string ToString()
        {
            // The text states what must hold. Expecting 32-bit, or a negated 64-bit, both read as
            // "32-bit". Every other case reads as "64-bit".
            return (_expectedArchitecture == SystemArchitecture.System32Bit && IsPositiveTest) || (_expectedArchitecture == SystemArchitecture.System64Bit && IsNegativeTest)
                ? "The operating system is 32-bit"
                : "The operating system is 64-bit";
        }

        protected override bool IsPositiveConditionSatisfied() => GetCurrentSystemArchitecture() == _expectedArchitecture;

        /// <summary>
        /// This uses the OS bitness, not the process bitness, so a 32-bit process on 64-bit Windows
        /// reports System64Bit.
        /// </summary>
        private static SystemArchitecture GetCurrentSystemArchitecture() => Environment.Is64BitOperatingSystem ? SystemArchitecture.System64Bit : SystemArchitecture.System32Bit;
    }
}
