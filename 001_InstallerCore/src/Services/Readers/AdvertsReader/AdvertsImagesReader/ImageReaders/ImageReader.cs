using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Advertisement;
using Installer.Core.Services.Locators.InstallerLocator;

namespace Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader.ImageReaders
{
    /// <summary>
    /// Reads the images of the "Adverts" folder beside the installer, in name order; they have no
    /// click-through link.
    /// </summary>
    public class ImageReader : IImageReader
    {
        private const string AdvertsImagesSubDirectory = "Adverts";
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp" };

        private readonly IInstallerLocator _installerLocator;

        public ImageReader(IInstallerLocator installerLocator)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
        }

        public async Task<List<AdvertImageModel>> GetAdvertsImagesAsync(int neededAdvertAmount)
        {
            var advertsImages = new List<AdvertImageModel>();
            var advertsDirectory = new DirectoryInfo(Path.Combine(_installerLocator.GetInstallerExeLocation(), AdvertsImagesSubDirectory));
            if (!advertsDirectory.Exists)
            {
                return advertsImages;
            }

            var imageFiles = advertsDirectory.GetFiles()
                .Where(file => ImageExtensions.Contains(file.Extension, StringComparer.OrdinalIgnoreCase))
                .OrderBy(file => file.Name, StringComparer.OrdinalIgnoreCase)
                .Take(neededAdvertAmount);
            foreach (var imageFile in imageFiles)
            {
                // A memory stream can be rewound for every display.
                var imageBytes = await File.ReadAllBytesAsync(imageFile.FullName).ConfigureAwait(false);
                advertsImages.Add(new AdvertImageModel { ImageStream = new MemoryStream(imageBytes) });
            }

            return advertsImages;
        }
    }
}
