/*
 * Static helpers that read INF sections through the SetupApi wrapper. GetInfSectionData walks a
 * section line by line and builds a SectionBase of directives. IsSectionEmpty and IsSectionExist
 * interpret the section's line count, and GetInstallSectionNames collects install section names
 * from a loaded file's models entries. Each method logs and swallows its own exceptions and
 * returns an empty result or null instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers
{
    public static class InfFileSectionReader
    {
        /// <summary>
        /// isKeyField is passed unchanged to GetSectionLine for every line of the section.
        /// </summary>
        public static SectionBase GetInfSectionData(InfFileInfoSet infInfoSet, string sectionName, bool isKeyField = true)
        {
            try
            {
                if (sectionName == null)
                {
                    throw new ArgumentNullException(nameof(sectionName));
                }

                if (infInfoSet == null)
                {
                    throw new ArgumentNullException(nameof(infInfoSet));
                }

                var directives = new List<DirectiveBase>();

                var lineCount = SetupApi.GetLineCount(infInfoSet.InfHandle, sectionName);

                // A count below one, whether zero lines or the -1 that IsSectionExist treats as
                // missing, returns a section that carries only its name.
                if (lineCount < 1)
                {
                    return new SectionBase { SectionName = sectionName };
                }

                // The first line is read before the loop because FindNextLine moves the context
                // before each later read. Each non-null directive is tagged with the section name,
                // and null directives are dropped.
                var context = SetupApi.FindFirstLine(infInfoSet.InfHandle, sectionName);
                var initialDirective = SetupApi.GetSectionLine(ref context, isKeyField);
                if (initialDirective is not null)
                {
                    initialDirective.SectionName = sectionName;
                    directives.Add(initialDirective);
                }

                while (SetupApi.FindNextLine(ref context, lineCount))
                {
                    var directive = SetupApi.GetSectionLine(ref context, isKeyField);

                    if (directive is not null)
                    {
                        directive.SectionName = sectionName;
                        directives.Add(directive);
                    }
                }

                return new SectionBase
                {
                    SectionName = sectionName,
                    Directives = directives
                };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            // This is reached only after an exception, and unlike the early return above, the
            // section has no name.
            return new SectionBase();
        }

        public static bool? IsSectionEmpty(IntPtr infHandle, string sectionName)
        {
            try
            {
                if (sectionName == null)
                {
                    throw new ArgumentNullException(nameof(sectionName));
                }

                var lineCount = SetupApi.GetLineCount(infHandle, sectionName);

                // Only a count of exactly zero counts as empty. Any other count, including -1,
                // gives false, and null means the check itself failed.
                return lineCount == 0;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while checking if section is empty. SectionName = \"{sectionName ?? "NULL"}\".");
            }

            return null;
        }

        public static bool? IsSectionExist(IntPtr infHandle, string sectionName)
        {
            try
            {
                if (sectionName == null)
                {
                    throw new ArgumentNullException(nameof(sectionName));
                }

                var lineCount = SetupApi.GetLineCount(infHandle, sectionName);

                // -1 is the only count treated as missing, so an existing section with zero lines
                // still returns true.
                if (lineCount == -1)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while checking if section exists. SectionName = \"{sectionName ?? "NULL"}\".");
            }

            return null;
        }

        public static ICollection<string> GetInstallSectionNames(IInfFile infFile)
        {
            try
            {
                if (infFile == null)
                {
                    throw new ArgumentNullException(nameof(infFile));
                }

                var installSectionNames = new List<string>();

                // A null ModelsSections collection yields no names instead of an exception.
                var modelsEntries = infFile.ModelsSections?.SelectMany(s => s.ModelsEntries) ?? new List<Models.InfFileApiModels.Sections.Models.ModelsEntry>();

                foreach (var modelsEntry in modelsEntries)
                {
                    // Null entries and null or empty names are skipped, and duplicate names are
                    // kept in entry order.
                    if (modelsEntry != null && !string.IsNullOrEmpty(modelsEntry.InstallSectionName))
                    {
                        installSectionNames.Add(modelsEntry.InstallSectionName);
                    }
                }

                return installSectionNames;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while getting install section name. InfFilePath = \"{infFile?.InfFilePath ?? "NULL"}\".");
            }

            return new List<string>();
        }
    }
}
