using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Advertisement;
using Installer.Core.Resources.Languages;

namespace Installer.Core.Services.Readers.AdvertsReader
{
    /// <summary>
    /// The facts are the Lang entries whose names start with "AdvertFact_", in name order, in the
    /// language of the user interface.
    /// </summary>
    public class AdvertsFactsReader : IAdvertsFactsReader
    {
        private const string AdvertFactKeyPrefix = "AdvertFact_";

        public AdvertsFactsReader()
        {
            AdvertFactModels = new AsyncLazy<IList<AdvertFactModel>>(() => Task.FromResult(ReadAdvertFacts()));
        }

        public AsyncLazy<IList<AdvertFactModel>> AdvertFactModels { get; }

        private static IList<AdvertFactModel> ReadAdvertFacts()
        {
            var neutralResources = Lang.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            return neutralResources.Cast<DictionaryEntry>()
                .Select(entry => (string)entry.Key)
                .Where(key => key.StartsWith(AdvertFactKeyPrefix, StringComparison.Ordinal))
                .OrderBy(key => key, StringComparer.Ordinal)
                .Select(key => new AdvertFactModel { Description = Lang.ResourceManager.GetString(key, Lang.Culture) })
                .ToList();
        }
    }
}
