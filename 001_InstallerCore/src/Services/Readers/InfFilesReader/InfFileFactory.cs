using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader;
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
            var infFile = DeviceFactory.DeviceSetupClassesDefinitions.TryGetValue(classGuid, out var setupClassType)
                          && InfFileCreationDefinitions.TryGetValue(setupClassType, out var creationFunc)
                ? creationFunc()
                : new GeneralInfFile();

            infFile.InfFilePath = infFileInfo.InfFilePath;
            infFile.InfFileInfoSet = infFileInfo;
            _infFileLoader.Load(infFile);

            return infFile;
        }

        /// <summary>
        /// The setup classes that have an INF class of their own; the class GUIDs are those of
        /// the device table.
        /// </summary>
        private static readonly IDictionary<DeviceSetupClassType, Func<InfFileBase>> InfFileCreationDefinitions = new Dictionary<DeviceSetupClassType, Func<InfFileBase>>
        {
            { DeviceSetupClassType.Display, () => new DisplayInfFile() },
            { DeviceSetupClassType.Extension, () => new ExtensionInfFile() },
            { DeviceSetupClassType.Media, () => new MediaInfFile() },
            { DeviceSetupClassType.SoftwareComponent, () => new SoftwareComponentInfFile() },
            { DeviceSetupClassType.System, () => new SystemInfFile() }
        };
    }
}
