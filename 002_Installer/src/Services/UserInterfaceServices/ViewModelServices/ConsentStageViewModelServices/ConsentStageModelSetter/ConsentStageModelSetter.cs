/*
 * Fills a consent stage model by running every injected setter on it in ascending SettingOrder. If
 * any setter throws, the exception is logged and not rethrown. The setters after it are skipped,
 * so the model can be left partly set.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter
{
    public class ConsentStageModelSetter : IConsentStageModelSetter
    {
        private readonly IEnumerable<ISetter> _setters;

        public ConsentStageModelSetter(IEnumerable<ISetter> setters)
        {
            _setters = setters;
        }

        public void Set(ConsentStageModel consentStageModel)
        {
            try
            {
                // OrderBy is a stable sort, so setters with equal SettingOrder keep the order in
                // which the collection supplies them.
                foreach (var setter in _setters.OrderBy(s => s.SettingOrder))
                    setter.Set(consentStageModel);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while setting consent stage model.");
            }
        }
    }
}
