namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Контекст для набора параметров.
/// </summary>
public class ParameterSetContext
{
    /// <summary>
    /// Id связи набора парамеров с ВУП.
    /// </summary>
    public long? ControlProgramVersionLinkId { get; set; }

    /// <summary>
    /// Id связи набора параметров с подпрограммой.
    /// </summary>
    public long? SubprogramLinkId { get; set; }

    /// <summary>
    /// Id рабочего центра.
    /// </summary>
    public long? WorkCenterId { get; set; }
}

/// <summary>
///     Параметры валидации.
/// </summary>
public class ValidationModel
{
    /// <summary>
    /// Наименование рабочего центра.
    /// </summary>
    /// <example>ТОКАРНЫЙ ПТК №4</example>
    public string WorkCenterName { get; set; }

    /// <summary>
    /// Наименование управляющей программы.
    /// </summary>
    /// <example>10/1/Токарная/УП ТОКАРНЫЙ ПТК №4</example>
    public string ControlProgramName { get; set; }

    /// <summary>
    /// Определенные заранее параметры по наборам для валидации.
    /// </summary>
    public ValidationParameterSetModel[] ParameterSets { get; set; } = [];
}

/// <summary>
///     Определенные заранее параметры по наборам для валидации.
/// </summary>
public class ValidationParameterSetModel
{
    /// <summary>
    /// Наименование набора параметров.
    /// </summary>
    /// <example>wp</example>
    public required string Name { get; set; }

    /// <summary>
    ///     Список параметров.
    /// </summary>
    public ValidationParameterModel[] Parameters { get; set; } = [];
}
