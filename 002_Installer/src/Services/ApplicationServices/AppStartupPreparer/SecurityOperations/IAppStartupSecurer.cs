/*
 * A startup operation that adds its securer type, a CanUseLogger flag, and a message and error
 * model for when the securer is broken.
 */
using Installer.Core.Models.Enums;
using Installer.Models;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.SecurityOperations
{
    public interface IAppStartupSecurer : IStartupOperation
    {
        AppStartupSecurerType AppStartupSecurerType { get; }

        bool CanUseLogger { get; }

        string MessageWhenSecurerBroken { get; }

        HandledStartupErrorModel ErrorModel { get; }
    }
}
