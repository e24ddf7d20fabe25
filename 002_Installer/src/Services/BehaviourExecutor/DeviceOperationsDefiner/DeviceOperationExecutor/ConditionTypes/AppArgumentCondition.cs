/*
 * A condition that holds when a given argument appears on the installer's command line. The
 * negative form holds when it is absent. The two static factories are the only way to build one.
 */
using System;
using System.Linq;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes
{
    public class AppArgumentCondition : Condition
    {
        private readonly string _expectedArgName;

        private AppArgumentCondition(string expectedArgName, bool isNegativeTest = false) : base(isNegativeTest)
        {
            _expectedArgName = expectedArgName;
        }

        public static AppArgumentCondition ArgumentExists(string expectedArgName) => new AppArgumentCondition(expectedArgName);

        public static AppArgumentCondition ArgumentDoesNotExist(string expectedArgName) => new AppArgumentCondition(expectedArgName, true);

        public override string ToString()
        {
            return IsNegativeTest
                ? "installer is executed without the \"" + _expectedArgName + "\" argument"
                : "installer is executed with the \"" + _expectedArgName + "\" argument";
        }

        protected override bool IsPositiveConditionSatisfied()
        {
            // Skip(1) drops the first element, which is the program path, and Contains then needs
            // an exact, case-sensitive match. For example, "/quiet" does not match "/Quiet".
            return Environment.GetCommandLineArgs().Skip(1).Contains(_expectedArgName);
        }
    }
}
