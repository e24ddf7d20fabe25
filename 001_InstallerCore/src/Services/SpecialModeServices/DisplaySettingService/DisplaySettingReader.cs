/*
 * Reads display modes through User32Api and turns each DEVMODE into a DisplaySetting built from
 * its text code.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.User32Api;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    /// <summary>
    /// Reads the modes of the primary display. A failure is logged and gives the modes read so far,
    /// or null for the current mode.
    /// </summary>
    public class DisplaySettingReader : IDisplaySettingReader
    {
        public ICollection<DisplaySetting> EnumAvailableDisplayModes()
        {
            // The list is created outside the try so it can still be returned after a failure.
            // When no mode is read, the caller gets an empty list, never null.
            var displayModes = new List<DisplaySetting>();
            try
            {
                foreach (var devMode in User32Api.EnumDisplaySettings())
                {
                    displayModes.Add(ToDisplaySetting(devMode));
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while reading the display modes.");
            }

            return displayModes;
        }

        public DisplaySetting GetActualDisplaySetting()
        {
            try
            {
                var devMode = User32Api.GetCurrentDisplaySetting();
                // When there is no current mode, the method returns null without a log entry,
                // unlike the exception path.
                return devMode.HasValue ? ToDisplaySetting(devMode.Value) : null;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while reading the current display mode.");
            }

            return null;
        }

        /// <summary>
        /// Builds the same width x height x bits x frequency text that DisplaySettingDecoder
        /// produces; for example, 1920, 1080, 32 and 60 give "1920x1080x32x60".
        /// </summary>
        private static DisplaySetting ToDisplaySetting(DEVMODE devMode) =>
            new DisplaySetting($"{devMode.dmPelsWidth}x{devMode.dmPelsHeight}x{devMode.dmBitsPerPel}x{devMode.dmDisplayFrequency}");
    }
}
