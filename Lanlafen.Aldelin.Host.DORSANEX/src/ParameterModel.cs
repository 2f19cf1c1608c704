namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Параметр для валидации.
/// </summary>
public class ParameterModel
{
    /// <summary>
    /// Идентификатор записи.
    /// </summary>
    /// <example>915</example>
    public required long Id { get; set; }

    /// <summary>
    /// Наименование параметра.
    /// </summary>
    /// <example>3_workpack</example>
    public required string Name { get; set; }

    /// <summary>
    /// Описание.
    /// </summary>
    /// <example>Количество заточенных рабочих элементов</example>
    public string Description { get; set; }

    /// <summary>
    /// Тип параметра.
    /// </summary>
    public required ParameterType Type { get; set; }

    /// <summary>
    /// Пороги.
    /// </summary>
    public ThresholdItem[] Thresholds { get; set; } = [];

    /// <summary>
    /// Текстовое значение параметра. Актуально только для текстового типа.
    /// </summary>
    public string TextValue { get; set; }

    /// <summary>
    /// Выражение для вычисления значения параметра.
    /// </summary>
    /// <example>
    /// min(1, b)
    /// </example>
    public string CalculatedExpression { get; set; }
}
