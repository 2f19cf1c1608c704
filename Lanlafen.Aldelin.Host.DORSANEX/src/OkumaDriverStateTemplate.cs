namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// шаблон состояния драйвера Okuma
/// </summary>
public class OkumaDriverStateTemplate
{
    /// <summary>
    /// идентификатор состояния
    /// </summary>
    public Guid Identifier
    {
        get;
        private set;
    }

    /// <summary>
    /// коллекция содержимого состояния
    /// </summary>
    public readonly string[] Items;

    /// <summary>
    /// The array is stored as given, not copied, so later changes by the caller show through.
    /// </summary>
    public OkumaDriverStateTemplate(params string[] items)
    {
        Identifier = Guid.NewGuid();
        Items = items;
    }
}
