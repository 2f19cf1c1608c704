namespace Lanlafen.DORSANEX.Host.Localization
{
    /// <summary>
    /// An entity whose localizable fields are stored per culture in its Localizations.
    /// </summary>
    public interface IDPALocalizable<TLocalization> where TLocalization : DORSANEXLocalization
    {
        DORSANEXLocalizationSet<TLocalization> Localizations { get; }
    }
}
