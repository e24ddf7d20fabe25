/*
 * Base for the condition types. A subclass supplies the positive check, and IsSatisfied flips it
 * when the condition is negative. The check runs again on every read.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes
{
    public abstract class Condition
    {
        protected Condition(bool isNegativeTest)
        {
            IsNegativeTest = isNegativeTest;
        }

        protected bool IsNegativeTest { get; }

        protected bool IsPositiveTest => !IsNegativeTest;

        public bool IsSatisfied => IsNegativeTest ? !IsPositiveConditionSatisfied() : IsPositiveConditionSatisfied();

        protected abstract bool IsPositiveConditionSatisfied();
    }
}
