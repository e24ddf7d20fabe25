/*
 * A condition on whether a file exists at a fixed path. Its negative form holds when the file is
 * missing. The check is repeated on each evaluation.
 */
using System.IO;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes
{
    public class FileExistenceCondition : Condition
    {
        private readonly string _filePath;

        private FileExistenceCondition(string filePath, bool isNegativeTest = false) : base(isNegativeTest)
        {
            _filePath = filePath;
        }

        public static FileExistenceCondition FileExists(string filePath) => new FileExistenceCondition(filePath);

        public static FileExistenceCondition FileDoesNotExist(string filePath) => new FileExistenceCondition(filePath, true);

        public override string ToString()
            => IsNegativeTest ? "The \"" + _filePath + "\" file does NOT exist" : "The \"" + _filePath + "\" file exists";

        /// <summary>
        /// File.Exists returns false, not an exception, for a null or invalid path or one the
        /// process cannot access, so a negative condition passes in those cases.
        /// </summary>
        protected override bool IsPositiveConditionSatisfied() => File.Exists(_filePath);
    }
}
