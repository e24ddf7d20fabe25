/*
 * Converts between dashed GUID text and the packed form used for registry key and value names. It
 * strips braces and dashes, then reverses the characters within fixed-length groups. Each group is
 * reversed in place, so applying the method twice gives back the undashed original, and the same
 * method therefore works in both directions. Bad input is logged and yields null.
 */
using System;
using System.Linq;
using System.Text;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector
{
    public class UpgradeCodeFormatChanger : IUpgradeCodeFormatChanger
    {
        /// <summary>
        /// Group lengths add up to 32. For example, "{12345678-9ABC-DEF0-1234-56789ABCDEF0}"
        /// becomes "87654321CBA90FED21436587A9CBED0F".
        /// </summary>
        private static readonly int[] GuidRegistryFormatPattern = { 8, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2 };

        public string ReverseFormat(string code)
        {
            try
            {
                if (code == null) throw new ArgumentNullException(nameof(code));

                // Only the first 32 characters after stripping are used. Shorter input makes
                // Substring throw, and the catch turns that into a logged null.
                var tmpCode = code
                    .Replace("{", string.Empty, StringComparison.OrdinalIgnoreCase)
                    .Replace("}", string.Empty, StringComparison.OrdinalIgnoreCase)
                    .Replace("-", string.Empty, StringComparison.OrdinalIgnoreCase);
                var sb = new StringBuilder();
                var startIndex = 0;
                foreach (var sectionLength in GuidRegistryFormatPattern)
                {
                    var sectionString = tmpCode.Substring(startIndex, sectionLength);
                    // LINQ's Reverse enumerates the section's characters backwards, and ToArray
                    // lets StringBuilder append them as one block.
                    sb.Append(sectionString.Reverse().ToArray());
                    startIndex += sectionLength;
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while reversing format of the code.");
            }

            return null;
        }
    }
}
