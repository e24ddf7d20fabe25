/*
 * Writes an INF file collection to the log as one message. The message is the header, an opening
 * brace, each file's path quoted, tab-indented and followed by a comma on its own line, then a
 * closing brace. A null collection, a null item or any other failure is logged as an exception
 * instead, and no list is written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DriverCollector.Helpers
{
    public class InfFileLogger : IInfFileLogger
    {
        public void Log(string collectionHeader, ICollection<IInfFile> infFiles)
        {
            try
            {
                if (infFiles == null)
                {
                    throw new ArgumentNullException(nameof(infFiles));
                }

                var sb = new StringBuilder();

                sb.AppendLine();
                sb.AppendLine(collectionHeader);
                sb.AppendLine("{");

                foreach (var inf in infFiles)
                {
                    sb.Append($"\t\"{inf.InfFilePath}\",").AppendLine();
                }

                sb.AppendLine("}");

                Logger.Message(sb.ToString());
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while logging list of the INF files.");
            }
        }
    }
}
