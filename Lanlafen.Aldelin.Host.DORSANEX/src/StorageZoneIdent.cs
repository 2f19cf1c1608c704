namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
///     Зона размещения идентификатор
/// </summary>
public class StorageZoneIdent
{
    /// <summary>
    ///     Id
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    ///     Имя
    /// </summary>
    public string Name { get; set; }
}
