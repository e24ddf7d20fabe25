namespace Installer.Models.Enums
{
    /// <summary>
    /// Which kinds of advert the progress stage has to show.
    /// </summary>
    public enum DisplayedAdvertsTypes
    {
        None,
        Facts,
        Images,
        FactsAndImages
    }
}
