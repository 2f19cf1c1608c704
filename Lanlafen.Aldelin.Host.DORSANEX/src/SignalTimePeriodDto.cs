/*
 * Flattens a signal's time-period entity into a DTO. It copies the day mask, the all-day flag and
 * the start and end times.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTimePeriodDto
{
    public long Id { get; set; }
    public long SignalId { get; set; }
    public int DaysOfWeek { get; set; }
    public DateTimeOffset StartTime { get; set; }
    public DateTimeOffset EndTime { get; set; }
    public bool AllDay { get; set; }

    public SignalTimePeriodDto()
    {
    }

    public SignalTimePeriodDto(SignalTimePeriodEntity signalTimePeriodEntity)
    {
        Id = signalTimePeriodEntity.Id;
        SignalId = signalTimePeriodEntity.SignalEntity.Id;
        DaysOfWeek = signalTimePeriodEntity.DaysOfWeek;
        AllDay = signalTimePeriodEntity.AllDay;
        // DateTime.MinValue maps straight to DateTimeOffset.MinValue. Converting it with a zone
        // offset ahead of UTC would fall outside DateTimeOffset's range. Other values take their
        // offset from the DateTime's Kind.
        StartTime = signalTimePeriodEntity.StartTime == DateTime.MinValue ? DateTimeOffset.MinValue : new DateTimeOffset(signalTimePeriodEntity.StartTime);
        EndTime = signalTimePeriodEntity.EndTime == DateTime.MinValue ? DateTimeOffset.MinValue : new DateTimeOffset(signalTimePeriodEntity.EndTime);
    }
}
