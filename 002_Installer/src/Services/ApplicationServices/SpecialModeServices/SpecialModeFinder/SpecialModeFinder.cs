/*
 * Picks at most one special mode from the injected modes, each of which reports through
 * MustBeExecuted whether it was invoked. IsAnySpecialModeToExecute and CanRunSpecialMode both
 * re-run that filter on every call. CanRunSpecialMode logs an error and refuses when more than one
 * mode asks to run. ModeToExecute returns the first invoked mode, so callers should check
 * CanRunSpecialMode first.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder
{
    public class SpecialModeFinder : ISpecialModeFinder
    {
        private readonly IEnumerable<IMode> _modes;

        public SpecialModeFinder(IEnumerable<IMode> modes)
        {
            _modes = modes;
        }

        public bool IsAnySpecialModeToExecute()
        {
            return InvokedSpecialModes.Any();
        }

        public bool CanRunSpecialMode()
        {
            var potentialSpecialModes = InvokedSpecialModes.ToList();
            // Two or more invoked modes are treated as a conflict: their ToString values are
            // joined with commas into the error log and false is returned.
            if (potentialSpecialModes.Count > 1)
            {
                LoggerHelpers.AddMessageWithLoggingStart();
                var modes = potentialSpecialModes.Select(m => m.ToString() ?? "NULL")
                                                 .ToList() ?? new List<string>();
                string toLog = string.Join(',', modes);
                Logger.Error($"There is more than one special mode to be activated. Only one mode can be activated. Modes = {toLog ?? "NULL"}");
                return false;
            }
            
            // Exactly one invoked mode gives true, and none gives false.
            return potentialSpecialModes.Count != 0;
        }

        /// <summary>
        /// First throws InvalidOperationException when no mode has MustBeExecuted set.
        /// </summary>
        public IMode ModeToExecute => _modes.First(mode => mode.MustBeExecuted);

        /// <summary>
        /// The filter is lazy, so MustBeExecuted is read again each time this sequence is
        /// enumerated.
        /// </summary>
        private IEnumerable<IMode> InvokedSpecialModes => _modes.Where(mode => mode.MustBeExecuted) 
                                                         ?? new List<IMode>();
    }
}
