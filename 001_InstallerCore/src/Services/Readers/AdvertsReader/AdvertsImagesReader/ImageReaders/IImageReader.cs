/*
 * Declares one asynchronous call that fetches advert images, given how many adverts the caller
 * needs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models.Advertisement;

namespace Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader.ImageReaders
{
    public interface IImageReader
    {
        Task<List<AdvertImageModel>> GetAdvertsImagesAsync(int neededAdvertAmount);
    }
}
