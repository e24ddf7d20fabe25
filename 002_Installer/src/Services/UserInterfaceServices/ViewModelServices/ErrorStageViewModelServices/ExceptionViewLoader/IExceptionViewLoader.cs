/*
 * Contract that turns a HandledExceptionType into a filled-in ErrorStageModel for the error stage
 * view.
 */
using Installer.Core.Models.Enums;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader
{
    public interface IExceptionViewLoader
    {
        ErrorStageModel GetLoadedExceptionModel(HandledExceptionType exceptionType);
    }
}
