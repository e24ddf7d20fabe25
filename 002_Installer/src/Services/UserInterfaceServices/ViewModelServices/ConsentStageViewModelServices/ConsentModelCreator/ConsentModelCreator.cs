/*
 * Builds the consent texts for a consent type. It finds the injected creator registered for that
 * type and copies its header, short text and detailed text into a new ConsentModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Models.Enums;
using Installer.Models.ServiceModels;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator
{
    /// <summary>
    /// Takes the texts from the creator registered for the consent type.
    /// </summary>
    public class ConsentModelCreator : IConsentModelCreator
    {
        private readonly IEnumerable<IConsentCreator> _consentCreators;

        public ConsentModelCreator(IEnumerable<IConsentCreator> consentCreators)
        {
            _consentCreators = consentCreators ?? throw new ArgumentNullException(nameof(consentCreators));
        }

        public ConsentModel Create(ConsentType consentType)
        {
            // When several creators share a type, First takes the earliest registered one. When
            // none matches it throws InvalidOperationException, so every consent type in use needs
            // a creator.
            var consentCreator = _consentCreators.First(c => c.ConsentType == consentType);

            return new ConsentModel
            {
                ConsentHeader = consentCreator.ConsentHeader,
                ConsentText = consentCreator.ConsentText,
                ConsentDetailedText = consentCreator.ConsentDetailedText
            };
        }
    }
}
