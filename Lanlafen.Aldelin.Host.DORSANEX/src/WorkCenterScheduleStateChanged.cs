/*
 * Event record for a change in a work center's schedule state, carrying the center id, a driver
 * identifier, the start time and the working and break flags. Title attributes give each member a
 * display key. GetFieldValue returns the same members looked up by property name.
 */
using System;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Title("title_equipmentShiftStarted")]
public class WorkCenterScheduleStateChanged : IRecordEventInfo, ILighweightEventInfo
{
    [Title("title_equipment")]
    public required long WorkCenterId { get; init; }

    [Title("title_driverIdentifier")]
    public required Guid DriverIdentifier { get; init; }

    /// <summary>
    /// Mirrors EventStartTime instead of storing a separate value.
    /// </summary>
    [Title("title_timeStamp")]
    public DateTimeOffset TimeStamp => EventStartTime;

    [Title("title_startTime")]
    public required DateTimeOffset EventStartTime { get; init; }

    /// <summary>
    /// This event carries no end time, so the value is always null.
    /// </summary>
    [Title("title_endTime")]
    public DateTimeOffset? EventEndTime => null;

    [Title("title_isWorkingTime")]
    public required bool IsWorkingTime { get; init; }

    [Title("title_isBreak")]
    public required bool IsBreak { get; init; }

    public object GetFieldValue(string fieldName)
    {
        // Keys come from nameof, so renaming a property changes the string this method accepts.
        // Any other name throws ArgumentOutOfRangeException. Value types come back boxed, and
        // EventEndTime yields null.
        return fieldName switch
        {
            nameof(WorkCenterId) => WorkCenterId,
            nameof(DriverIdentifier) => DriverIdentifier,
            nameof(TimeStamp) => TimeStamp,
            nameof(EventStartTime) => EventStartTime,
            nameof(EventEndTime) => EventEndTime,
            nameof(IsWorkingTime) => IsWorkingTime,
            nameof(IsBreak) => IsBreak,
            _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field"),
        };
    }
}
