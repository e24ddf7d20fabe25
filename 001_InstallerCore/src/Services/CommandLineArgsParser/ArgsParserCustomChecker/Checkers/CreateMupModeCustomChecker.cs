/*
 * Validates the --createMup value in three steps and stops at the first one that fails. The path
 * must carry the zip extension, IsSafeLocation must accept it, and the MUP file existence checker
 * must report the file present. Each failing step stores its own localized message for
 * GenerateMessageOnError. When the option is absent the check passes without calling either
 * service.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.MupHelpers.MupFileExistenceChecker;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;
using System.IO;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    public class CreateMupModeCustomChecker : ICustomParserChecker
    {
        private readonly IPathSecureLocationChecker _pathSecureLocationChecker;
        private readonly IMupFileExistenceChecker _mupFileExistenceChecker;
        /// <summary>
        /// Null until a step fails; while null, GenerateMessageOnError reports the invalid-format
        /// text.
        /// </summary>
        private string _errorMessage;

        public CreateMupModeCustomChecker(IPathSecureLocationChecker pathSecureLocationChecker, IMupFileExistenceChecker mupFileExistenceChecker)
        {
            _pathSecureLocationChecker = pathSecureLocationChecker;
            _mupFileExistenceChecker = mupFileExistenceChecker;
        }

        public string GenerateMessageOnError()
        {
            return _errorMessage ?? Lang.CommandLineParser_CreateMupModeInvalidFormat;
        }

        public bool IsParsingSuccessful(Switches switches)
        {
            var actualArgStr = switches?.CreateMupMode;

            if (actualArgStr == null)
            {
                return true;
            }

            if (!IsPathInValidFormat(actualArgStr))
            {
                _errorMessage = Lang.CommandLineParser_CreateMupModeInvalidFormat;
                return false;
            }

            if (!_pathSecureLocationChecker.IsSafeLocation(actualArgStr))
            {
                _errorMessage = Lang.CommandLineParser_CreateMupModeInvalidLocation;
                return false;
            }

            if (!_mupFileExistenceChecker.MupFileExists)
            {
                _errorMessage = Lang.CommandLineParser_CreateMupModeMupFileMissing;
                return false;
            }

            return true;
        }

        private static bool IsPathInValidFormat(string filePath)
        {
            // Path.GetExtension keeps the leading dot and returns an empty string for a name
            // without one, so a value such as out\pkg fails. The comparison ignores case.
            return Path.GetExtension(filePath).Equals(Constants.ZipExtension, StringComparison.OrdinalIgnoreCase);
        }
    }
}
