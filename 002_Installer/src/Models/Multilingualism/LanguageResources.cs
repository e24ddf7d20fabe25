using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using Installer.Core.Resources.Languages;

namespace Installer.Models.Multilingualism
{
    /// <summary>
    /// Switches the language of the texts. Views read them through the App resource keyed
    /// Constants.LanguageResourcesKey, which is refreshed on every switch.
    /// </summary>
    public static class LanguageResources
    {
        public static ObjectDataProvider ResourceProvider =>
            (ObjectDataProvider)Application.Current.FindResource(Constants.LanguageResourcesKey);

        public static void ChangeCulture(string cultureName) => ChangeUiCulture(new CultureInfo(cultureName));

        public static void ChangeUiCulture(CultureInfo culture)
        {
            Lang.Culture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            ResourceProvider.Refresh();
        }
    }
}
