namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Pool the job belongs to; Order gives the job's priority within that pool.
/// </summary>
[JsonExcludeTypeInfo]
public class JobPoolInfoDto
{
    /// <summary>
    /// Идентификатор
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Наименование
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Приоритет в пуле
    /// </summary>
    public int Order { get; set; }

    /// <summary>
    /// Список идентификаторов рабочих центров заданий в пуле
    /// </summary>
    public required long[] Workcenters { get; set; }
}
