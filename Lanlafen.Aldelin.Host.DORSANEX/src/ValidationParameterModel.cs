namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Параметр валидации.
/// </summary>
public class ValidationParameterModel
{
    /// <summary>
    /// Название параметра.
    /// </summary>
    /// <example>1_product_time</example>
    public required string Name { get; set; }

    /// <summary>
    /// Значение параметра.
    /// </summary>
    /// <example>405</example>
    public object? Value { get; set; }
}
