using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Installer.Core.Helpers
{
    public static class DiskManagementHelpers
    {
        /// <summary>
        /// Searches the subdirectories of root down to maxDepth levels (1 = its children); root itself
        /// is not tested.
        /// </summary>
        public static IEnumerable<string> SearchForDirectoriesThatSatisfyCondition(string root, Func<string, bool> condition, int maxDepth)
        {
            if (maxDepth < 1)
            {
                return Enumerable.Empty<string>();
            }

            return Directory.EnumerateDirectories(root).SelectMany(directory =>
                (condition(directory) ? new[] { directory } : Enumerable.Empty<string>())
                .Concat(SearchForDirectoriesThatSatisfyCondition(directory, condition, maxDepth - 1)));
        }
    }
}
