/*
 * Immutable holder of an alarm's numeric code, its type and its text, all set in the constructor.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class MazakAlarm
{
    public MazakAlarm(int code, MazakAlarmType alarmType, string text)
    {
        Code = code;
        AlarmType = alarmType;
        Text = text;
    }

    public int Code { get; }
    public MazakAlarmType AlarmType { get; }
    public string Text { get; }
}
