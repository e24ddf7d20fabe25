/*
 * Produces the same kind of components text as the entry-creator version, but from a fixed list:
 * the header, the graphics driver label and the command center label, each item prefixed with "-
 * ". The text is built on a thread pool thread through Task.Run. An exception is logged inside the
 * task, which then completes with an empty string instead of faulting.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator
{
    public class ComponentsDescriptionCreatorIgccOnly : IComponentsDescriptionCreator
    {
        public Task<string> CreateAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    var builder = new StringBuilder();
                    builder.AppendLine(Lang.SetupInfoView_EnumerationHeader);
                    builder.AppendLine("- " + Lang.InventedName_IntelGraphicsDriverLabel);
                    builder.AppendLine("- " + Lang.InventedName_GraphicsCommandCenterLabel);

                    return builder.ToString();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex, "Something went wrong while creating components list.");
                }

                return string.Empty;
            });
        }
    }
}
