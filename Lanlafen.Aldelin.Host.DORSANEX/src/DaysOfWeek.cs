namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Days of the week as the bit mask a signal time period keeps: bit (int)DayOfWeek for each day
/// (SignalTimePeriod.SetDayOfWeek).
/// </summary>
[Flags]
public enum DaysOfWeek
{
    AllWeek = 0x7F
}
