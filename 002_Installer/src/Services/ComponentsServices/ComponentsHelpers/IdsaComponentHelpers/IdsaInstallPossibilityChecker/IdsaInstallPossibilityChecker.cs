/*
 * Wraps the version-based checker as the only condition for whether IDSA can be installed, and
 * turns any exception into a logged false.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaInstallPossibilityChecker.Checkers;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaInstallPossibilityChecker
{
    public class IdsaInstallPossibilityChecker : IIdsaInstallPossibilityChecker
    {
        private readonly IDependingOnVersionChecker _dependingOnVersionChecker;

        public IdsaInstallPossibilityChecker(IDependingOnVersionChecker dependingOnVersionChecker)
        {
            _dependingOnVersionChecker = dependingOnVersionChecker;
        }

        public bool IsIdsaInstallationPossible(string installerPath)
        {
            try
            {
                // A true from the version checker is passed straight through; false or an
                // exception both end at the final return false.
                if(_dependingOnVersionChecker.IsIdsaInstallationPossible(installerPath))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking possibility of the IDSA installation.");
            }

            return false;
        }
    }
}
