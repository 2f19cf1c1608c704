/*
 * Describes an adjustment period started on a piece of equipment, with a planned start and end and
 * an optional actual end. Clone makes a memberwise copy, and every property is a value type or a
 * string, so reassigning a property on the copy leaves the original unchanged.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class StartedAdjustmentPeriodDto : IStartedPeriodDto, ICloneable
{
    /// <summary>
    /// Идентификатор.
    /// </summary>
    public long Id { get; set; }

    /// <inheritdoc />
    public long EquipmentId { get; set; }

    /// <inheritdoc />
    public string EquipmentName { get; set; } = null!;

    /// <inheritdoc />
    public DateTimeOffset StartTime { get; set; }

    /// <inheritdoc />
    public DateTimeOffset EndTime { get; set; }

    /// <summary>
    /// Фактическое время окончания.
    /// </summary>
    public DateTimeOffset? EndTimeActual { get; set; }

    /// <inheritdoc />
    public object Clone()
    {
        return MemberwiseClone();
    }
}
