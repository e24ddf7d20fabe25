/*
 * Exposes advert image models through a single read-only AsyncLazy property over an
 * IList<AdvertImageModel>.
 */
using Installer.Core.Models;
using Installer.Core.Models.Advertisement;
using System.Collections.Generic;

namespace Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader
{
    public interface IAdvertsImagesReader
    {
        AsyncLazy<IList<AdvertImageModel>> AdvertImageModels { get; }
    }
}
