/*
 * Declares one consent text source per ConsentType, exposing a header, a short text and a detailed
 * text as read-only strings.
 */
using Installer.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators
{
    public interface IConsentCreator
    {
        ConsentType ConsentType { get; }

        string ConsentHeader { get; }

        string ConsentText { get; }

        string ConsentDetailedText { get; }
    }
}
