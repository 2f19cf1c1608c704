/*
 * Maps event and field types to text. GetFields turns an EventInfoType into the names of the
 * public instance properties declared on its matching event info class, found by reflection.
 * Shared and any unlisted value give an empty set. GetConverter turns a full type name into the
 * opening of a conversion expression, which the caller must complete with a value and a closing
 * parenthesis. The two classes do not call each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// Event array item type comparison helper class
/// </summary>
public static class EventManagerHelper
{
    /// <summary>
    /// Determines properties of passed <see cref="EventInfoType"/>
    /// </summary>
    public static HashSet<string> GetFields(EventInfoType eventInfoType)
    {
        // Starts empty so the Shared and default branches can return it directly, and no caller
        // gets null.
        var items = new HashSet<string>();
        Type type = null;
        switch (eventInfoType)
        {
            case EventInfoType.ActiveTool:
                type = typeof(ActiveToolEventInfo);
                break;
            case EventInfoType.AxisLoad:
                type = typeof(AxisLoadEventInfo);
                break;
            case EventInfoType.FeedRateOverride:
                type = typeof(FeedRateOverrideEventInfo);
                break;
            case EventInfoType.MachineStatistics:
                type = typeof(MachineStatisticsEventInfo);
                break;
            case EventInfoType.FeedRate:
                type = typeof(FeedRateEventInfo);
                break;
            case EventInfoType.MachineMode:
                type = typeof(MachineModeEventInfo);
                break;
            case EventInfoType.MachineState:
                type = typeof(MachineStateEventInfo);
                break;
            case EventInfoType.Magazine:
                type = typeof(MagazineEventInfo);
                break;
            case EventInfoType.MagazinePlace:
                type = typeof(MagazinePlaceEventInfo);
                break;
            case EventInfoType.Message:
                type = typeof(MessageEventInfo);
                break;
            case EventInfoType.Messages:
                type = typeof(MessageEventInfos);
                break;
            case EventInfoType.NCProgram:
                type = typeof(NCProgramEventInfo);
                break;
            case EventInfoType.NCSubProgram:
                type = typeof(NCSubProgramEventInfo);
                break;
            case EventInfoType.RapidTraverseOverride:
                type = typeof(RapidTraverseOverrideEventInfo);
                break;
            case EventInfoType.SpindleLoad:
                type = typeof(SpindleLoadEventInfo);
                break;
            case EventInfoType.SpindleOverride:
                type = typeof(SpindleOverrideEventInfo);
                break;
            case EventInfoType.SpindleSpeed:
                type = typeof(SpindleSpeedEventInfo);
                break;
            // Shared has no matching class, so it returns the empty set, just as the default
            // branch does for unlisted values.
            case EventInfoType.Shared:
                return items;
            default:
                return items;
        }

        // DeclaredOnly excludes inherited properties. If a class declares X and inherits Y from a
        // base class, only "X" is returned.
        items = new HashSet<string>(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(f => f.Name));

        // The removal runs after reflection, so a Message result never contains MessageIdentifier
        // even though the class declares it.
        if (eventInfoType == EventInfoType.Message)
        {
            items.Remove("MessageIdentifier");
        }
        return items;
    }
}

/// <summary>
/// Event array item type converter helper class
/// </summary>
public static class TypeConverterHelper
{
    /// <summary>
    /// Returns a converter method which needed to convert the string result
    /// </summary>
    public static string GetConverter(string fieldType)
    {
        // Matches exact full names such as "System.Double". Short forms like "double" fall to the
        // default branch.
        switch (fieldType)
        {
            case "System.Double":
            {
                return "Convert.ToDouble(";
            }
            case "System.Boolean":
            {
                return "Convert.ToBoolean(";
            }
            case "System.Int32":
            {
                return "Convert.ToInt32(";
            }
            default:
            {
                // For example, "System.String" gives "(System.String)(", a cast. Every branch
                // leaves exactly one parenthesis open for the caller to close.
                return "(" + fieldType + ")(";
            }
        }
    }
}
