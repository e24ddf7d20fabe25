using System;
using System.IO;

namespace Installer.Core.Models.Advertisement
{
    public class AdvertImageModel
    {
        /// <summary>
        /// Must be seekable: the view rewinds it before each display.
        /// </summary>
        public Stream ImageStream { get; set; }

        public Uri UriToClickAction { get; set; }
    }
}
