/*
 * Maps one stored interval to its Influx columns and keeps duration, duration ticks and area
 * consistent whenever the interval is built, extended or trimmed. Every change to the length goes
 * through AdjustDuration, which recomputes Duration in hours and Area as Duration times Value, so
 * Value must already be set when it runs.
 */
using InfluxDB.Client.Core;

namespace DORSANEX.Kpi.InfluxStorage;

using NodaTime;

public class InfluxRecord
{
    /// <summary>
    /// A null or NaN value is tagged "f" and anything else "t"; the string overload treats only "t"
    /// as having a value.
    /// </summary>
    public static string HasValueTag(double? value) => value is not null && !double.IsNaN(value.Value) ? "t" : "f";
    public static bool HasValueTag(string value) => value == "t";

    [Column(IsMeasurement = true)] public string Measurement { get; set; }
    [Column(IsTimestamp = true)] public Instant Timestamp { get; set; }
    [Column("hasValue", IsTag = true)] public string HasValue { get; set; }
    [Column("contextId", IsTag = true)] public string ContextId { get; set; }
    [Column("valueId", IsTag = true)] public string ValueId { get; set; }
    [Column("equipmentId", IsTag = true)] public string EquipmentId { get; set; }
    [Column("value")] public double Value { get; set; }
    [Column("area")] public double Area { get; set; }
    [Column("duration")] public double Duration { get; set; }
    [Column("durationTicks")] public long? DurationTicks { get; set; }

    /// <summary>
    /// Ticks take precedence; Duration in hours is used only when DurationTicks is null.
    /// </summary>
    public DateTimeOffset End => Timestamp.Plus(DurationTicks is not null ? NodaTime.Duration.FromTicks(DurationTicks.Value) : NodaTime.Duration.FromHours(Duration)).ToDateTimeOffset();

    static double HandleSpecialValues(double adjustedValue) =>
        double.IsPositiveInfinity(adjustedValue) ? double.MaxValue :
        double.IsNegativeInfinity(adjustedValue) ? double.MinValue :
        double.IsNaN(adjustedValue) ? 0 : adjustedValue;

    static long GetDurationTicks(DateTimeOffset from, DateTimeOffset to) =>
        to >= from
            ? (to - from).Ticks
            : throw new InvalidOperationException("Negative interval duration");

    /// <summary>
    /// True only when start lies strictly inside the interval, so a cut at or beyond either edge
    /// leaves the record unchanged.
    /// </summary>
    bool Within(DateTimeOffset start) => Timestamp.ToDateTimeOffset() < start && start < End;

    void AdjustDuration(long ticks)
    {
        DurationTicks = ticks;
        Duration = TimeSpan.FromTicks(ticks).TotalHours;
        Area = HandleSpecialValues(Duration * Value);
    }

    public void Extend(DateTimeOffset to) => AdjustDuration(GetDurationTicks(Timestamp.ToDateTimeOffset(), to));

    /// <summary>
    /// Keeps the end and moves the start: a record at 10:00 lasting 2 h, cut at 11:00, becomes
    /// 11:00 lasting 1 h, with Area halved.
    /// </summary>
    public void CutLeft(DateTimeOffset start)
    {
        if (Within(start))
        {
            var stop = End;
            Timestamp = Instant.FromDateTimeOffset(start);
            AdjustDuration(GetDurationTicks(start, stop));
        }
    }

    /// <summary>
    /// Keeps the start and moves the end to stop, recomputing duration and area the same way.
    /// </summary>
    public void CutRight(DateTimeOffset stop)
    {
        if (Within(stop))
        {
            AdjustDuration(GetDurationTicks(Timestamp.ToDateTimeOffset(), stop));
        }
    }

    public InfluxRecord()
    {
    }

    public InfluxRecord(double? value, DateTimeOffset from, DateTimeOffset to)
    {
        Value = HandleSpecialValues(value ?? 0);
        HasValue = HasValueTag(value);
        AdjustDuration(GetDurationTicks(from, to));
        Timestamp = Instant.FromDateTimeOffset(from);
    }
}
