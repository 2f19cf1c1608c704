/*
 * Holds one event's name, time stamp, device class and id, and a list of name/value pairs. It
 * builds a display caption from those fields.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventInfoModel
{
    /// <summary>
    /// The internal constructor leaves every property at its default, including a null Pairs list.
    /// </summary>
    internal EventInfoModel()
    {
    }

    public EventInfoModel(string name, DateTimeOffset timeStamp, string deviceClass, int deviceId, List<Pair> pairs)
    {
        Name    = name;
        TimeStamp   = timeStamp;
        DeviceClass = deviceClass;
        DeviceId    = deviceId;
        Pairs       = pairs;
    }

    public List<Pair> Pairs { get; set; }

    public string Name { get; set; }

    public DateTimeOffset TimeStamp { get; private set; }

    public string DeviceClass { get; private set; }

    public int DeviceId { get; private set; }

    /// <summary>
    /// The doubled braces put a literal {timestamp} token in the caption. The value is not filled
    /// in here.
    /// </summary>
    public string Caption => $"{Name}, {DeviceClass} №{DeviceId} (последние данные с рабочего центра получены {{timestamp}})";

    public class Pair
    {
        public string Name;

        public string Value;
    }
}
