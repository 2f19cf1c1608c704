using System;

namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// Holds a record's data that corresponds to a certain parameters group of an I/O device.
/// </summary>
public interface IRecordEventInfo : ILighweightEventInfo
{
    /// <summary>
    /// Gets a timestamp at the record's start.
    /// </summary>
    /// <value>
    /// Start time of the record.
    /// </value>
    DateTimeOffset EventStartTime { get; }

    /// <summary>
    /// Gets a timestamp at the record's end.
    /// </summary>
    /// <value>
    /// End time of the record.
    /// </value>
    DateTimeOffset? EventEndTime { get; }
}
