using System;
using System.Collections.Generic;
using System.IO;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Locators.FileLocator
{
    /// <summary>
    /// Provides helper methods for searching files with given extension.
    /// </summary>
    public class FileLocator : IFileLocator
    {
        /// <summary>
        /// Gets files from directory and sub-directories by pattern with depth condition.
        /// </summary>
        public ICollection<string> GetFiles(string rootDirectory, string filesSearchPattern, int depth)
        {
            // Both checks run before the try block, so a missing directory or a null pattern
            // reaches the caller as an exception instead of being logged and turned into an empty
            // list.
            ThrowExceptionIfDirectoryDoesNotExist(rootDirectory);
            ThrowExceptionIfFileSearchPatternIsNull(filesSearchPattern);

            try
            {
                var filesPath = new List<string>();

                foreach (string directory in Directory.EnumerateDirectories(rootDirectory))
                {
                    // Depth counts the levels below the root that are searched: 0 reads only the
                    // root's own files, 2 reads the root, its children and their children, and a
                    // negative depth never reaches 0, so the whole tree is read.
                    if (depth != 0)
                    {
                        ICollection<string> foundFiles = GetFiles(directory, filesSearchPattern, depth - 1);
                        filesPath.AddRange(foundFiles);
                    }
                }

                // Files from subdirectories are added first and the root's own files last, so the
                // result lists deeper matches ahead of shallower ones.
                filesPath.AddRange(Directory.EnumerateFiles(rootDirectory, filesSearchPattern));
                return new List<string>(filesPath);
            }
            catch (Exception exception)
            {
                // Any other failure, such as access being denied on a subfolder, drops every file
                // found so far and returns an empty list.
                Logger.Exception(exception);
            }

            return new List<string>();
        }

        private static void ThrowExceptionIfDirectoryDoesNotExist(string directory)
        {
            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException();
            }
        }

        private static void ThrowExceptionIfFileSearchPatternIsNull(string fileSearchPattern)
        {
            if (fileSearchPattern == null)
            {
                throw new ArgumentNullException(nameof(fileSearchPattern));
            }
        }
    }
}
