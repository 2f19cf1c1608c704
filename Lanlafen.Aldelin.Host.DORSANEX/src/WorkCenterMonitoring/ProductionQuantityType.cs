namespace Lanlafen.Aldelin.Host.DORSANEX.WorkCenterMonitoring;

/// <summary>
/// Тип количества культуры.
/// </summary>
[Flags]
public enum ProductionQuantityType
{
    /// <summary>
    /// Не определено.
    /// </summary>
    None = 0,

    /// <summary>
    /// На данные сбора.
    /// </summary>
    JobData = 1,

    /// <summary>
    /// По данным классификатора.
    /// </summary>
    MachineData = 2,
}
