using System;
using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Core.Models.Advertisement;
using Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader.ImageReaders;

namespace Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader
{
    public class AdvertsImagesReader : IAdvertsImagesReader
    {
        /// <summary>
        /// Enough for one pass of a long installation at one image per change interval.
        /// </summary>
        private const int NeededAdvertsAmount = 10;

        private readonly IImageReader _imageReader;

        public AdvertsImagesReader(IImageReader imageReader)
        {
            _imageReader = imageReader ?? throw new ArgumentNullException(nameof(imageReader));
            AdvertImageModels = new AsyncLazy<IList<AdvertImageModel>>(async () =>
                await _imageReader.GetAdvertsImagesAsync(NeededAdvertsAmount).ConfigureAwait(false));
        }

        public AsyncLazy<IList<AdvertImageModel>> AdvertImageModels { get; }
    }
}
