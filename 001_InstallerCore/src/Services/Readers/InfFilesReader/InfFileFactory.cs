using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.VersionSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader
{
    public class InfFileFactory : IInfFileFactory
    {
        private readonly IVersionSectionReader _versionSectionReader;
        private readonly IInfFileLoader _infFileLoader;

        public InfFileFactory(IVersionSectionReader versionSectionReader, IInfFileLoader infFileLoader)
        {
            _versionSectionReader = versionSectionReader ?? throw new ArgumentNullException(nameof(versionSectionReader));
            _infFileLoader = infFileLoader ?? throw new ArgumentNullException(nameof(infFileLoader));
        }

        /// <summary>
        /// Returns null when the file cannot be opened or loaded. The handle is released once the
        /// file is loaded; the info set opens it again when it is read later.
        /// </summary>
        public async Task<IInfFile> CreateInfFileAsync(string infFilePath)
        {
            try
            {
                using var infFileInfo = await Task.Run(() => new InfFileInfoSet(infFilePath)).ConfigureAwait(false);
                return await CreateInfFileAsync(infFileInfo).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while opening INF file. Path = \"{infFilePath ?? "NULL"}\".");
            }

            return null;
        }

        /// <summary>
        /// The class of the INF object follows the ClassGuid of the Version section. Returns null
        /// on any failure.
        /// </summary>
        public async Task<IInfFile> CreateInfFileAsync(InfFileInfoSet infFileInfo)
        {
            try
            {
                if (infFileInfo == null)
                {
                    throw new ArgumentNullException(nameof(infFileInfo));
                }

                return await Task.Run(() => CreateInfFile(infFileInfo)).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while creating INF file. Path = \"{infFileInfo?.InfFilePath ?? "NULL"}\".");
            }

            return null;
        }

        /// <summary>
        /// The files are created in parallel; those that fail are left out.
        /// </summary>
        public async Task<ICollection<IInfFile>> CreateInfFilesFromPathsAsync(IEnumerable<string> infFilePaths)
        {
            var infFiles = await Task.WhenAll(infFilePaths.Select(CreateInfFileAsync)).ConfigureAwait(false);
            return infFiles.Where(infFile => infFile != null).ToList();
        }

        private IInfFile CreateInfFile(InfFileInfoSet infFileInfo)
        {
            var classGuid = _versionSectionReader.Read(infFileInfo).ClassGuid;
            var infFile = InfFileCreationDefinitions.TryGetValue(classGuid, out var creationFunc)
                ? creationFunc()
                : new GeneralInfFile();

            infFile.InfFilePath = infFileInfo.InfFilePath;
            infFile.InfFileInfoSet = infFileInfo;
            _infFileLoader.Load(infFile);

            return infFile;
        }

        /// <summary>
        /// Setup class GUIDs of the classes that have an INF class of their own.
        /// </summary>
        private static readonly IDictionary<Guid, Func<InfFileBase>> InfFileCreationDefinitions = new Dictionary<Guid, Func<InfFileBase>>
        {
            { new Guid("{4d36e968-e325-11ce-bfc1-08002be10318}"), () => new DisplayInfFile() },
            { new Guid("{e2f84ce7-8efa-411c-aa69-97454ca4cb57}"), () => new ExtensionInfFile() },
            { new Guid("{4d36e96c-e325-11ce-bfc1-08002be10318}"), () => new MediaInfFile() },
            { new Guid("{5c4c3332-344d-483c-8739-259e934c9cc8}"), () => new SoftwareComponentInfFile() },
            { new Guid("{4d36e97d-e325-11ce-bfc1-08002be10318}"), () => new SystemInfFile() }
        };
    }
}
