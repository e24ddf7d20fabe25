using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileReader
{
    /// <summary>
    ///     Used to read inf files based on paths that are provided from somewhere within the application
    /// </summary>
    public interface IInfFileReader
    {
        /// <summary>
        ///     Reads the file using provided file path - creates inf file object in case of validity
        ///     May return null if the inf file cannot be parsed successfully
        /// </summary>
        /// <param name="pathToInfFile">Path to the file that should be parsed into inf file object</param>
        public Task<IInfFile> CreateInfFileObject(string pathToInfFile);
    }
}
