/*
 * Resolves the IDSA installer path by asking the extras locator for the file named by
 * Constants.IdsaFileName. Unlike the MSI-based finders, it does no scanning or version ranking,
 * and an exception is logged and gives null.
 */
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers
{
    public class IdsaPathFinder : IIdsaPathFinder
    {
        private readonly IExtrasLocator _extrasLocator;

        public IdsaPathFinder(IExtrasLocator extrasLocator)
        {
            _extrasLocator = extrasLocator;
        }

        public string GetIdsaComponentPath()
        {
            try
            {
                return _extrasLocator.GetComponentPath(Constants.IdsaFileName);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting path to IDSA component.");
            }
            return null;
        }
    }
}
