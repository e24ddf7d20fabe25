/*
 * Fills a created INF object in two steps: the shared base loader runs first, then at most one
 * setup-class loader chosen by SetupClassType. The factory calls Load right after it creates the
 * object, so the base members are already set when a class loader reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader
{
    public class InfFileLoader : IInfFileLoader
    {
        private readonly IEnumerable<ILoader> _loaders;
        private readonly IInfFileBaseLoader _infFileBaseLoader;

        public InfFileLoader(IEnumerable<ILoader> loaders, IInfFileBaseLoader infFileBaseLoader)
        {
            _loaders = loaders ?? throw new ArgumentNullException(nameof(loaders));
            _infFileBaseLoader = infFileBaseLoader ?? throw new ArgumentNullException(nameof(infFileBaseLoader));
        }

        /// <summary>
        /// The base loader runs first, then the one loader of the file's setup class, if any. Any
        /// exception is logged and rethrown.
        /// </summary>
        public void Load(IInfFile infFile)
        {
            try
            {
                // Objects not derived from InfFileBase skip the base loaders and go straight to
                // the class loader.
                if (infFile is InfFileBase infFileBase)
                {
                    _infFileBaseLoader.Load(infFileBase);
                }

                // SingleOrDefault throws when two loaders share a target. When none matches, as
                // for General files, nothing more is loaded.
                _loaders.SingleOrDefault(l => l.LoaderTarget == infFile.SetupClassType)?.Load(infFile);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while loading INF file.");
                throw;
            }
        }
    }
}
