/*
 * Logs, as one multi-line message, the INF paths chosen for installation and uninstallation once
 * driver selection is final. LogFinalSelectionAsync maps the bundle's DriversToInstall and
 * DriversToUninstall to their INF files on a thread-pool task. LogFinalSelection adds a heading
 * and one indented section per list. PrepareLogMsgAboutInfFiles formats each section. Every level
 * catches and logs its own exceptions, so logging never fails the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers
{
    public class FinalDriverSelectionLogger : IFinalDriverSelectionLogger, IGeneralPreOperation
    {
        public Task LogFinalSelectionAsync(BehaviourDataBundle behaviourDataBundle)
        {
            return Task.Run(() =>
            {
                try
                {
                    // A null bundle or driver list throws here and is caught below, so only the
                    // exception is logged.
                    var infFilesToInstall = behaviourDataBundle.DriversToInstall.Select(i => i.InfFile).ToList();
                    var infFilesToUninstall = behaviourDataBundle.DriversToUninstall.Select(i => i.InfFile).ToList();

                    LogFinalSelection(infFilesToInstall, infFilesToUninstall);
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                }
            });
        }

        public Task ExecutePreOperation(BehaviourDataBundle behaviourDataBundle)
        {
            return LogFinalSelectionAsync(behaviourDataBundle);
        }

        private static void LogFinalSelection(ICollection<IInfFile> infFilesToInstall, ICollection<IInfFile> infFilesToUninstall)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine();
                sb.Append("List of the INF files after final selection:");

                var infsToInstallLogMsg = PrepareLogMsgAboutInfFiles(infFilesToInstall, "These files will be install:");
                var infsToUninstallLogMsg = PrepareLogMsgAboutInfFiles(infFilesToUninstall, "These files will be uninstall:");

                // Each newline inside a section gains a tab, nesting the section one level under
                // the heading; for example, a "\t{" line becomes "\t\t{".
                sb.Append(infsToInstallLogMsg.Replace(Environment.NewLine, Environment.NewLine + "\t", StringComparison.OrdinalIgnoreCase));
                sb.Append(infsToUninstallLogMsg.Replace(Environment.NewLine, Environment.NewLine + "\t", StringComparison.OrdinalIgnoreCase));
                Logger.Message(sb.ToString());
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while logging INF files after final selection.");
            }
        }

        private static string PrepareLogMsgAboutInfFiles(ICollection<IInfFile> infFiles, string headerMsg)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine();
                sb.Append(headerMsg);
                // The header is already built, but a null list throws, so the caller gets an empty
                // string rather than a header-only section.
                if (infFiles == null)
                {
                    throw new ArgumentNullException(nameof(infFiles));
                }

                // An empty list still prints a braced placeholder, so its section never shows as a
                // bare header.
                if (infFiles.Count == 0)
                {
                    sb.AppendLine();
                    sb.AppendLine("\t{");
                    sb.AppendLine("\t\tNo INF files.");
                    sb.AppendLine("\t}");
                }
                else
                {
                    foreach (var inf in infFiles)
                    {
                        sb.AppendLine();
                        sb.AppendLine("\t{");
                        // A missing path prints NULL instead of an empty value.
                        sb.AppendLine("\t\tInfFilePath: " + (inf.InfFilePath ?? "NULL"));
                        sb.AppendLine("\t}");
                    }
                }
                return sb.ToString();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while preparing logger message about the specified INF files.");
            }
            // Returned only after an exception, which leaves this section out of the final
            // message.
            return string.Empty;
        }
    }
}
