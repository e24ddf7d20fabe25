/*
 * Makes the top-level visibility decision for IDSA by delegating entirely to the version-based
 * checker and logging any exception as hidden. Unlike the IDCA check, no command-line-switch
 * condition applies here.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaVisibilityChecker.Checkers;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaVisibilityChecker
{
    public class IdsaVisibilityChecker : IIdsaVisibilityChecker
    {
        private readonly IDependingOnVersionChecker _dependingOnVersionChecker;

        public IdsaVisibilityChecker(IDependingOnVersionChecker dependingOnVersionChecker)
        {
            _dependingOnVersionChecker = dependingOnVersionChecker;
        }

        public bool IsIdsaComponentVisible(string installerPath)
        {
            try
            {
                // A true from IsIdsaVisible is returned as is; false or an exception both reach
                // the final return false.
                if(_dependingOnVersionChecker.IsIdsaVisible(installerPath))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking visibility of the IDSA component.");
            }
            return false;
        }
    }
}
