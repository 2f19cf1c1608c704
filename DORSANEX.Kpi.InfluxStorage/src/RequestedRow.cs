/*
 * Row shapes for reading stored intervals back from Influx, one with and one without the equipment
 * id column.
 */
using InfluxDB.Client.Core;

namespace DORSANEX.Kpi.InfluxStorage;

public class RequestedRow
{
    [Column(IsTimestamp = true)]
    public DateTime Timestamp { get; set; }

    [Column("duration")]
    public double Duration { get; set; }

    [Column("durationTicks")]
    public long? DurationTicks { get; set; }

    [Column("value")]
    public double Value { get; set; }

    [Column("hasValue")]
    public string HasValue { get; set; }

    /// <summary>
    /// Ends after DurationTicks when present, otherwise after Duration hours.
    /// </summary>
    public DateTime End => Timestamp + (DurationTicks is not null ? TimeSpan.FromTicks(DurationTicks.Value) : TimeSpan.FromHours(Duration));
}

public class RequestedRowWithEquipment : RequestedRow
{
    [Column("equipmentId")] public string EquipmentId { get; set; }
}
