/*
 * Classifies alarm numbers as FM or OM for a concrete alarm table T. The singleton is created on
 * first access and keeps the ranges returned by GetMessagesTypes. TryGetAlarm decides by the
 * hundred-thousands digit, and only 5, 6 and 7 go through the range table.
 */
namespace Lanlafen.DORSANEX.Common;

public abstract class SinumerikAlarms<T> where T : SinumerikAlarms<T>, new()
{
    private VariableSetDefinition<MessageType>[] messagesTypes;
    
    private static SinumerikAlarms<T> instance;

    /// <summary>
    /// Static fields in a generic class are separate for each closed T, so each alarm table has its
    /// own cached instance.
    /// </summary>
    public static SinumerikAlarms<T> Instance => instance ??= CreateInstance();

    private static SinumerikAlarms<T> CreateInstance()
    {
        var created = new T();
        created.messagesTypes = created.GetMessagesTypes();
        return created;
    }


    protected abstract VariableSetDefinition<MessageType>[] GetMessagesTypes();

    /// <summary>
    /// Recursive binary search over [from, to]. It needs messagesTypes sorted by From with no
    /// overlaps. For example, 600209 lands in 600208–600215 and returns OM. A number that falls
    /// between ranges returns false with Undefined.
    /// </summary>
    private bool TryGetAlarmInternal(int alarmNo, out MessageType messageType, int from, int to)
    {
        if (from > to)
        {
            messageType = MessageType.Undefined;
            return false;
        }
        var mid = from + (to - from) / 2;
        var selectedAlarm = messagesTypes[mid];
        if (alarmNo < selectedAlarm.From)
        {
            return TryGetAlarmInternal(alarmNo, out messageType, from, mid - 1);
        }
        else if (alarmNo > selectedAlarm.To)
        {
            return TryGetAlarmInternal(alarmNo, out messageType, mid + 1, to);
        }

        messageType = selectedAlarm.Value;
        return true;
    }

    public bool TryGetAlarm(int alarmNo, out MessageType messageType)
    {
        // Integer division: 520105 gives 5, and 150000 gives 1. Negative numbers above -100000
        // give 0.
        var hundredThousands = alarmNo / 100000;
        switch (hundredThousands)
        {
            case 1:
                // Here item is 10–19. Only 110000–129999 are OM; the rest of 1xxxxx is FM.
                var item = alarmNo / 10000;
                if (item is 11 or 12)
                {
                    messageType = MessageType.OM;
                    return true;
                }
            
                messageType = MessageType.FM;
                return true;
            case 5 or 6 or 7:
                return TryGetAlarmInternal(alarmNo, out messageType, 0, messagesTypes.Length - 1);
            default:
                // Every other number, including 0 and negatives, is reported as FM and found.
                messageType = MessageType.FM;
                return true;
        }
    }
}

public struct VariableSetDefinition<T> where T : struct
{
    public readonly int From;
    public readonly int To;
    public readonly T Value;

    public VariableSetDefinition(int from, int to, T value)
    {
        From = from;
        To = to;
        Value = value;
    }
}
