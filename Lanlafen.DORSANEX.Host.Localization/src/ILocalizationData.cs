namespace Lanlafen.DORSANEX.Host.Localization
{
    /// <summary>
    /// Marks a localization entity that holds the per-culture values of localizable fields.
    /// </summary>
    public interface ILocalizationData
    {
    }
}
