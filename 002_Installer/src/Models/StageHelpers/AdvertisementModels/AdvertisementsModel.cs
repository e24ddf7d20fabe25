/*
 * Keeps two advert lists and one index into each. The constructor is private, so CreateAsync is
 * the only way to build one: it resolves both readers from the container and awaits the facts,
 * then the images. DisplayedAdvertType reports which lists have entries. The Current properties
 * read each list at its index and give null for an empty list. ChangeAdvert moves each non-empty
 * list one step forward, and SetAdvertsToFirstAvailableElements puts both indexes back to 0.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models.Advertisement;
using Installer.Core.Services.Readers.AdvertsReader;
using Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader;
using Installer.Models.Enums;

namespace Installer.Models.StageHelpers.AdvertisementModels
{
    /// <summary>
    /// The adverts shown during installation: the facts and the images, each gone through in turn.
    /// </summary>
    public class AdvertisementsModel
    {
        private readonly IList<AdvertFactModel> _facts;
        private readonly IList<AdvertImageModel> _images;
        private int _factIndex;
        private int _imageIndex;

        private AdvertisementsModel(IList<AdvertFactModel> facts, IList<AdvertImageModel> images)
        {
            _facts = facts;
            _images = images;
        }

        public DisplayedAdvertsTypes DisplayedAdvertType =>
            (_facts.Count > 0, _images.Count > 0) switch
            {
                (true, true) => DisplayedAdvertsTypes.FactsAndImages,
                (true, false) => DisplayedAdvertsTypes.Facts,
                (false, true) => DisplayedAdvertsTypes.Images,
                _ => DisplayedAdvertsTypes.None
            };

        /// <summary>
        /// The Count check keeps an empty list from being indexed and turns it into null.
        /// </summary>
        public AdvertFactModel CurrentAdvertFact => _facts.Count > 0 ? _facts[_factIndex] : null;

        public AdvertImageModel CurrentAdvertImageModel => _images.Count > 0 ? _images[_imageIndex] : null;

        /// <summary>
        /// Awaits the adverts the readers load in the background.
        /// </summary>
        public static async Task<AdvertisementsModel> CreateAsync()
        {
            // Each reader exposes an awaitable property rather than a method, so both lists are
            // read only once here.
            var facts = await ContainerConfig.Container.Resolve<IAdvertsFactsReader>().AdvertFactModels;
            var images = await ContainerConfig.Container.Resolve<IAdvertsImagesReader>().AdvertImageModels;

            return new AdvertisementsModel(facts, images);
        }

        public void SetAdvertsToFirstAvailableElements()
        {
            _factIndex = 0;
            _imageIndex = 0;
        }

        public void ChangeAdvert()
        {
            if (_facts.Count > 0)
            {
                // The modulo wraps the index. With 3 facts, index 2 becomes (2 + 1) % 3 = 0. The
                // guard above keeps an empty list from dividing by zero.
                _factIndex = (_factIndex + 1) % _facts.Count;
            }

            if (_images.Count > 0)
            {
                _imageIndex = (_imageIndex + 1) % _images.Count;
            }
        }
    }
}
