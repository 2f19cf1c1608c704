/*
 * Describes when a signal may fire: a set of weekdays stored as a bit mask, plus either the whole
 * day or a time-of-day window. Contains checks a timestamp against both, and Signal lets a fire
 * through when any of its periods contains it. Periods are built from a stored entity, a data
 * transfer object or hour values, and ToString renders them in the current localization culture.
 */
using System.Text;
 
using DORSANEX.Core.Localization; 
 
using Lanlafen.Aldelin.Host.Base; 

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalTimePeriod
{
    public long Id { get; set; }

    /// <summary>
    /// Bit n set means the DayOfWeek with value n matches: Sunday is bit 0 (1), Monday bit 1 (2),
    /// up to Saturday bit 6 (64), so Monday plus Friday gives 2 | 32 = 34.
    /// </summary>
    public int DaysOfWeek { get; private set; }

    public DateTimeOffset StartTime { get; set; }

    public DateTimeOffset EndTime { get; set; }

    public bool AllDay { get; set; }


    public SignalTimePeriod() { }

    public SignalTimePeriod(SignalTimePeriodEntity signalTimePeriodEntity)
    {
        Id = signalTimePeriodEntity.Id;

        DaysOfWeek = signalTimePeriodEntity.DaysOfWeek;
        AllDay = signalTimePeriodEntity.AllDay;
        // An unset DateTime.MinValue maps straight to DateTimeOffset.MinValue instead of being
        // converted with an offset.
        StartTime = signalTimePeriodEntity.StartTime == DateTime.MinValue
            ? DateTimeOffset.MinValue
            : new DateTimeOffset(signalTimePeriodEntity.StartTime);
        EndTime = signalTimePeriodEntity.EndTime == DateTime.MinValue
            ? DateTimeOffset.MinValue
            : new DateTimeOffset(signalTimePeriodEntity.EndTime);
    }

    public SignalTimePeriod(bool allDay, params DayOfWeek[] days)
    {
        // Only all-day periods can be built here; passing false throws.
        if (!allDay)
            throw new InvalidOperationException();
        AllDay = allDay;
        foreach (var day in days)
        {
            SetDayOfWeek(day);
        }
    }

    /// <summary>
    /// Устанавливает совпадение по указанному дню недели.
    /// </summary>
    public void SetDayOfWeek(DayOfWeek dayOfWeek)
    {
        var i = (int)dayOfWeek;
        var mask = 1 << i;
        DaysOfWeek |= mask;
    }

    /// <summary>
    /// Убирает совпадение по указанному дню недели.
    /// </summary>
    public void UnsetDayOfWeek(DayOfWeek dayOfWeek)
    {
        var i = (int)dayOfWeek;
        var mask = 1 << i;
        // The bit is cleared only when it is set, since XOR alone would turn an unset day on.
        var result = (DaysOfWeek & mask) == mask;
        if (result)
            DaysOfWeek ^= mask;
    }

    /// <summary>
    /// Проверяет, есть ли в заданной временной точке указанный день недели.
    /// </summary>
    public bool ContainDayOfWeek(DayOfWeek dayOfWeek)
    {
        var i = (int)dayOfWeek;
        var mask = 1 << i;
        return (mask & DaysOfWeek) == mask;
    }

    /// <summary>
    /// Проверяет, попадает ли заданная временная точка в рамки точки активации любого из периодов.
    /// </summary>
    public bool Contains(DateTimeOffset timeStamp)
    {
        if (!ContainDayOfWeek(timeStamp.DayOfWeek))
            return false;
        if (AllDay)
            return true;
        // A start later than the end means the window wraps past midnight, with exclusive bounds.
        // For 22:00 to 06:00, both 23:30 and 01:00 match and 12:00 does not. The weekday tested is
        // the timestamp's own, so 01:00 on a Tuesday needs Tuesday set.
        if (StartTime > EndTime)
            return timeStamp.TimeOfDay > StartTime.TimeOfDay || timeStamp.TimeOfDay < EndTime.TimeOfDay;
        // Otherwise both ends are inclusive: 08:00 to 17:00 matches at exactly 08:00 and at
        // exactly 17:00.
        return timeStamp.TimeOfDay >= StartTime.TimeOfDay && timeStamp.TimeOfDay <= EndTime.TimeOfDay;
    }

    public override string ToString()
    {
        var dateTimeFormat = LocalizationManager.CurrentCulture.DateTimeFormat;
        // Lists the set days in the culture's week order as uppercase shortest day names joined by
        // commas, followed by the all-day or interval resource text.
        return string.Join(", ", Week
            .Where(i => ContainDayOfWeek(i))
            .Select(i => dateTimeFormat
                .GetShortestDayName(i)
                .ToUpper()))
            + ": "
            + (AllDay
                ? ResourceManager.GetString("allDay")
                : ResourceManager.GetString("timeInterval", StartTime, EndTime));
    }

    private static DayOfWeek[] Week
    {
        get
        {
            var dateTimeFormat = LocalizationManager.CurrentCulture.DateTimeFormat;
            var daysOfWeek = (DayOfWeek[])typeof(DayOfWeek).GetEnumValues();
            var firstDay = (int)dateTimeFormat.FirstDayOfWeek;
            // Rotates the enum values so the culture's first day leads: with Monday (1) first,
            // Skip yields Monday to Saturday and Sunday is appended.
            return daysOfWeek
                .Skip(firstDay)
                .Concat(daysOfWeek.Take(firstDay))
                .ToArray();
        }
    }

    public SignalTimePeriod(SignalTimePeriodDto dto)
    {
        Id = dto.Id;
        DaysOfWeek = dto.DaysOfWeek;
        StartTime = dto.StartTime;
        EndTime = dto.EndTime;
        AllDay = dto.AllDay;
    }

    public SignalTimePeriod(int startHour, int endHour, params DayOfWeek[] days)
        : this(startHour, 0, 0, endHour, 0, 0, days) { }

    public SignalTimePeriod(int startHour, int startMinute, int endHour, int endMunite, params DayOfWeek[] days)
        : this(startHour, startMinute, 0, endHour, endMunite, 0, days) { }

    public SignalTimePeriod(int startHour, int startMinute, int startSecond, int endHour, int endMunite, int endSecond,
        params DayOfWeek[] days)
    {
        // Only the time of day matters to Contains, so the date is fixed at 1/1/0001 with zero
        // offset; AllDay stays false.
        StartTime = new DateTimeOffset(1, 1, 1, startHour, startMinute, startSecond, TimeSpan.Zero);
        EndTime = new DateTimeOffset(1, 1, 1, endHour, endMunite, endSecond, TimeSpan.Zero);
        foreach (var day in days)
        {
            SetDayOfWeek(day);
        }
    }

}
