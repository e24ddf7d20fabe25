/*
 * Prepares one fixed AppX package for launch on a thread-pool thread if it is installed, and turns
 * the outcome into an operation result.
 */
using System;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppXPackageCollector;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers
{
    public class IgccClassicPreparer : IIgccClassicPreparer
    {
        /// <summary>
        /// The same package name is passed to both the existence check and the launch preparation.
        /// </summary>
        private const string IgccPackageName = "AppUp.IntelGraphicsExperience";
        private readonly IAppXPackageCollector _appXPackageCollector;

        public IgccClassicPreparer(IAppXPackageCollector appXPackageCollector)
        {
            _appXPackageCollector = appXPackageCollector ?? throw new ArgumentNullException(nameof(appXPackageCollector));
        }
        
        public async Task<IOperationResult> PrepareIgccToLaunchAsync()
        {
            try
            {
                // A missing package is not an error: nothing is done, and the general success
                // result is still returned.
                await Task.Run(() =>
                {
                    if (_appXPackageCollector.PackageExist(IgccPackageName))
                        _appXPackageCollector.PrepareAppXToLaunch(IgccPackageName);
                }).ConfigureAwait(false);

                return ResultHelpers.GeneralSuccessfulResult;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            // Reached only after an exception was logged; it is reported as a fatal failure that
            // needs no reboot and is never rethrown.
            return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot);
        }
    }
}
