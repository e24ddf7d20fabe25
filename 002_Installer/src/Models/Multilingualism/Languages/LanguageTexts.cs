using Installer.Core.Resources.Languages;

namespace Installer.Models.Multilingualism.Languages
{
    /// <summary>
    /// The object behind the App resource "LangResources": XAML reads a text as
    /// {Binding Source={StaticResource LangResources}, Path=[Key]}. Lang itself cannot be created
    /// outside the core library.
    /// </summary>
    public class LanguageTexts
    {
        public string this[string key] => Lang.ResourceManager.GetString(key, Lang.Culture);
    }
}
