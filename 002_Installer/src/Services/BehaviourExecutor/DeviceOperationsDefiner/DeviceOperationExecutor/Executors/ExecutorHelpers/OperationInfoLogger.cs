/*
 * Writes log entries for driver operations as they run. Each entry starts with the operation's
 * position, such as "[3/5]", then gives its name and conditions, or the names of its reverse
 * operations. Every condition is evaluated again while logging, so the PASSED or FAILED marks show
 * the state at the time of logging. Both public logging methods catch every exception and log it,
 * so a logging failure never reaches the operation flow. GetLoggerOperationName is public and
 * null-safe, so callers can reuse the same fallback name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Installer.Core.Models.Results;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    public class OperationInfoLogger : IOperationInfoLogger
    {
        public void LogOperationInfo(IList<DriverOperation> operations, DriverOperation driverOperation)
        {
            try
            {
                if (operations == null)
                {
                    throw new ArgumentNullException(nameof(operations));
                }

                if (driverOperation == null)
                {
                    throw new ArgumentNullException(nameof(driverOperation));
                }

                var message = new StringBuilder();
                // The leading blank lines set each operation apart in the log. The position comes
                // from GetOperationStatus.
                message.AppendLine("\n\n[" + GetOperationStatus(operations, driverOperation) + "]");

                var operationConditionsDescription = GetOperationConditionsDescription(driverOperation);
                // With no conditions, the name line uses Append without a trailing newline, so the
                // message ends right after the operation name.
                if (string.IsNullOrEmpty(operationConditionsDescription))
                {
                    message.Append("Operation: " + GetLoggerOperationName(driverOperation));
                }
                else
                {
                    message.AppendLine("Operation: " + GetLoggerOperationName(driverOperation));
                    message.AppendLine("Operation conditions:");
                    message.Append(operationConditionsDescription);
                }

                Logger.Message(message.ToString());
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while logging operation info.");
            }
        }

        public void LogReverseOperationInfo(IList<DriverOperation> operations, DriverOperation driverOperation)
        {
            try
            {
                if (operations == null)
                {
                    throw new ArgumentNullException(nameof(operations));
                }

                // A null operation also fails this type test, so it returns quietly here rather
                // than reaching the null-argument catch.
                if (!(driverOperation is IReversibleOperationOnFailure))
                {
                    return;
                }

                var message = new StringBuilder();
                message.AppendLine("\n\n[" + GetOperationStatus(operations, driverOperation) + "]");
                var reverseOperationNames = GetReversedOperationNames(driverOperation);
                // Each reverse operation gets a line of its own.
                foreach (var reverseOperationName in reverseOperationNames)
                {
                    message.AppendLine("Reverse operation: " + reverseOperationName);
                }

                Logger.Message(message.ToString());
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while logging reverse operation info");
            }
        }

        public string GetLoggerOperationName(DriverOperation operation)
        {
            // A null operation and a null description both give the same fallback text.
            return operation?.OperationLoggerDescription ?? "Missing operation name!!";
        }

        private static string GetOperationConditionsDescription(DriverOperation driverOperation)
        {
            var conditionsToPass = driverOperation.AllConditionsToSatisfy;
            if (!conditionsToPass.Any())
            {
                return string.Empty;
            }

            var conditionAsString = conditionsToPass.Select(GetConditionDescription);
            return string.Join("\n", conditionAsString);
        }

        private static IList<string> GetReversedOperationNames(DriverOperation driverOperation)
        {
            IEnumerable<DriverOperation> reverseOperations = driverOperation is IReversibleOperationOnFailure reversibleOperation
                ? reversibleOperation.GetReverseOperations()
                : Array.Empty<DriverOperation>();

            var reverseOperationNames = new List<string>();
            foreach (var reversedOperation in reverseOperations)
            {
                // The reverse names come from ToString, not OperationLoggerDescription, and empty
                // results are dropped. An operation whose reverse list yields nothing logs only
                // its position line.
                var name = reversedOperation.ToString();
                if (!string.IsNullOrEmpty(name))
                {
                    reverseOperationNames.Add(name);
                }
            }

            return reverseOperationNames;
        }

        private static string GetConditionDescription(Condition condition)
        {
            // Reading IsSatisfied runs the condition's check again here, for example a fresh
            // File.Exists call.
            var conditionStatus = condition.IsSatisfied ? "PASSED" : "FAILED";
            return $"- [{conditionStatus}] {condition}";
        }

        private static string GetOperationStatus(IList<DriverOperation> operations, DriverOperation operation)
        {
            // The position is one-based: the third of five operations gives "3/5". An operation
            // missing from the list gives IndexOf -1, so it shows as "0/5".
            return $"{operations.IndexOf(operation) + 1}/{operations.Count}";
        }
    }
}
