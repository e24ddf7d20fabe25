/*
 * Fills the members shared by every INF class by handing the object to each registered base
 * loader; InfFileLoader runs this before the setup-class loader.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader
{
    /// <summary>
    /// Runs every base loader in registration order; the first that throws stops the others.
    /// </summary>
    public class InfFileBaseLoader : IInfFileBaseLoader
    {
        private readonly IEnumerable<IBaseLoader> _baseLoaders;

        public InfFileBaseLoader(IEnumerable<IBaseLoader> baseLoaders)
        {
            _baseLoaders = baseLoaders ?? throw new ArgumentNullException(nameof(baseLoaders));
        }

        /// <summary>
        /// There is no null check here. An empty loader list leaves the object unchanged, and a
        /// null object is passed on to each base loader, which may throw.
        /// </summary>
        public void Load(InfFileBase infFile)
        {
            foreach (var baseLoader in _baseLoaders)
            {
                baseLoader.LoadProperty(infFile);
            }
        }
    }
}
