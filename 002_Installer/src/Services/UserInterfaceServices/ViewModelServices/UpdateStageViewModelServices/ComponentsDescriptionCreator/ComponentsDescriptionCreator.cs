/*
 * Builds the multi-line text that lists the components an update will install. It writes a header
 * line and a fixed graphics driver label, then adds one line from each injected entry creator.
 * Creators are awaited one after another in the order the enumerable yields them. A creator that
 * returns null or an empty string adds no line. Any exception discards the partial text, and the
 * method returns an empty string.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Creators;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator
{
    public class ComponentsDescriptionCreator : IComponentsDescriptionCreator
    {
        private readonly IEnumerable<IComponentEntryCreator> _componentEntryCreators;

        public ComponentsDescriptionCreator(
            IEnumerable<IComponentEntryCreator> componentEntryCreators)
        {
            _componentEntryCreators = componentEntryCreators;
        }

        public async Task<string> CreateAsync()
        {
            try
            {
                var builder = new StringBuilder();
                builder.AppendLine(Lang.SetupInfoView_EnumerationHeader);
                builder.AppendLine("- " + Lang.InventedName_IntelGraphicsDriverLabel);

                foreach (var componentEntryCreator in _componentEntryCreators)
                {
                    // ConfigureAwait(false) lets the rest of the loop continue off the caller's
                    // context; the builder is local to this call, so no shared state is touched.
                    var componentEntry = await componentEntryCreator.GetComponentEntryAsync().ConfigureAwait(false);

                    if (!string.IsNullOrEmpty(componentEntry))
                    {
                        builder.AppendLine(componentEntry);
                    }
                }

                return builder.ToString();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while creating components list.");
            }

            return string.Empty;
        }
    }
}
