using System;
using System.Collections.Generic;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Models.InfFileApiModels
{
    /// <summary>
    /// Two INF objects are equal when they stand for the same file path, ignoring case.
    /// </summary>
    public class InfFileEqualityComparer : IEqualityComparer<IInfFile>
    {
        public bool Equals(IInfFile x, IInfFile y) =>
            string.Equals(x?.InfFilePath, y?.InfFilePath, StringComparison.OrdinalIgnoreCase);

        public int GetHashCode(IInfFile obj) =>
            obj?.InfFilePath == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.InfFilePath);
    }
}
