using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Advertisement;

namespace Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader
{
    /// <summary>
    /// For builds that show no advert images.
    /// </summary>
    public class EmptyAdvertsImagesReader : IAdvertsImagesReader
    {
        public AsyncLazy<IList<AdvertImageModel>> AdvertImageModels { get; } =
            new AsyncLazy<IList<AdvertImageModel>>(() => Task.FromResult<IList<AdvertImageModel>>(new List<AdvertImageModel>()));
    }
}
