namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Unnumbered, so a default value is Undefined, not Accepted.
/// </summary>
public enum ReleaseQualityMark
{
    /// <summary>
    /// Не определено
    /// </summary>
    Undefined,

    /// <summary>
    /// Годная
    /// </summary>
    Accepted,

    /// <summary>
    /// Брак
    /// </summary>
    Rejected,
}
