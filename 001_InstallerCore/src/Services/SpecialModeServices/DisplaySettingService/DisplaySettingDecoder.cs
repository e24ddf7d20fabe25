using System.Linq;
using Installer.Core.Models;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public class DisplaySettingDecoder : IDisplaySettingDecoder
    {
        /// <summary>
        /// Gives "widthxheightxbitsxfrequency", as "--res" takes it, or null when a value is not
        /// positive (a code that could not be read).
        /// </summary>
        public string DecodeToResCode(DisplaySetting setting)
        {
            if (setting == null)
            {
                return null;
            }

            var values = new[] { setting.Width, setting.Height, setting.BitsPerPel, setting.Frequency };
            return values.All(value => value > 0) ? string.Join("x", values) : null;
        }
    }
}
