/*
 * Produces the bulleted IGCC Next line for the update stage's component list when the existence
 * definer reports that a Next entry exists, and an empty string otherwise. An exception from the
 * check is logged and also yields the empty string. IgccClassicEntryCreator asks the same
 * interface and omits its Classic line when the answer is true.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Helpers;
using System;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Creators
{
    public class IgccNextEntryCreator : IComponentEntryCreator
    {
        private readonly IIgccNextEntryExistenceDefiner _igccNextEntryExistenceDefiner;

        public IgccNextEntryCreator(IIgccNextEntryExistenceDefiner igccNextEntryExistenceDefiner)
        {
            _igccNextEntryExistenceDefiner = igccNextEntryExistenceDefiner;
        }

        public async Task<string> GetComponentEntryAsync()
        {
            string finalEntry = string.Empty;
            
            try
            {
                // ConfigureAwait(false) lets the continuation run on any thread; only a string is
                // built after the await.
                if (await _igccNextEntryExistenceDefiner.ExistAsync().ConfigureAwait(false))
                {
                    finalEntry = $"- {Lang.InventedName_GraphicsCommandCenterNextLabel}";
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting component entry of the IGCC Next.");
            }

            return finalEntry;
        }
    }
}
