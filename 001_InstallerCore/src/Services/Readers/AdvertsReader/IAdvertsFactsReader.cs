/*
 * Exposes advert fact models through a single read-only AsyncLazy property over an
 * IList<AdvertFactModel>.
 */
using Installer.Core.Models;
using Installer.Core.Models.Advertisement;
using System.Collections.Generic;

namespace Installer.Core.Services.Readers.AdvertsReader
{
    public interface IAdvertsFactsReader
    {
        AsyncLazy<IList<AdvertFactModel>> AdvertFactModels { get; }
    }
}
