/*
 * Translates a server state name into the matching event class, the EventInfoType value, and, per
 * field, the name of the property that holds it. All three methods switch on the same exact,
 * case-sensitive state names, so adding a state means adding a case to each. Unknown state names
 * fall back to SharedEventInfo and EventInfoType.Shared, and unknown field names come back
 * unchanged.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager
{
public static class EventInfoTypeHelper
  {
    /// <summary>
    /// Matching is ordinal and exact, so "axis load" or "Axis load " both miss and return
    /// typeof(SharedEventInfo). Only the type is returned; no instance is created here.
    /// </summary>
    public static Type GetEventInfoType(string stateName)
    {
      switch (stateName)
      {
        case "Axis load":
          return typeof (AxisLoadEventInfo);
        case "Actual feed rate(F)":
          return typeof (FeedRateEventInfo);
        case "Feedrate override":
          return typeof (FeedRateOverrideEventInfo);
        case "Machine mode":
          return typeof (MachineModeEventInfo);
        case "Machine state":
          return typeof (MachineStateEventInfo);
        case "Machine statistics":
          return typeof (MachineStatisticsEventInfo);
        case "NC program":
          return typeof (NCProgramEventInfo);
        case "NC sub program":
          return typeof (NCSubProgramEventInfo);
        case "Spindle load":
          return typeof (SpindleLoadEventInfo);
        case "Spindle speed":
          return typeof (SpindleSpeedEventInfo);
        case "Spindle override":
          return typeof (SpindleOverrideEventInfo);
        case "Rapid traverse override":
          return typeof (RapidTraverseOverrideEventInfo);
        case "Message":
          return typeof (MessageEventInfo);
        case "Messages":
          // "Messages" differs from "Message" by one letter and selects the type that wraps an
          // array of MessageEventInfo.
          return typeof (MessageEventInfos);
        case "Magazine":
          return typeof (MagazineEventInfo);
        case "MagazinePlace":
          return typeof (MagazinePlaceEventInfo);
        case "ActiveTool":
          return typeof (ActiveToolEventInfo);
        default:
          // Any name not listed, including null, ends here.
          return typeof (SharedEventInfo);
      }
    }

    /// <summary>
    /// Mirrors GetEventInfoType case for case. For example, "Axis load" yields
    /// EventInfoType.AxisLoad, the same value AxisLoadEventInfo passes to its base constructor.
    /// </summary>
    public static EventInfoType GetEventInfoTypeByServerStateName(string stateName)
    {
      switch (stateName)
      {
        case "Axis load":
          return EventInfoType.AxisLoad;
        case "Actual feed rate(F)":
          return EventInfoType.FeedRate;
        case "Feedrate override":
          return EventInfoType.FeedRateOverride;
        case "Machine mode":
          return EventInfoType.MachineMode;
        case "Machine state":
          return EventInfoType.MachineState;
        case "Machine statistics":
          return EventInfoType.MachineStatistics;
        case "NC program":
          return EventInfoType.NCProgram;
        case "NC sub program":
          return EventInfoType.NCSubProgram;
        case "Spindle load":
          return EventInfoType.SpindleLoad;
        case "Spindle speed":
          return EventInfoType.SpindleSpeed;
        case "Spindle override":
          return EventInfoType.SpindleOverride;
        case "Rapid traverse override":
          return EventInfoType.RapidTraverseOverride;
        case "Message":
          return EventInfoType.Message;
        case "Messages":
          return EventInfoType.Messages;
        case "Magazine":
          return EventInfoType.Magazine;
        case "MagazinePlace":
          return EventInfoType.MagazinePlace;
        case "ActiveTool":
          return EventInfoType.ActiveTool;
        default:
          return EventInfoType.Shared;
      }
    }

    /// <summary>
    /// Converts a field's display name within a state into the C# property name, using nameof so
    /// that renaming a property breaks the build instead of the mapping. Example: ("Machine
    /// statistics", "Cutting time") returns "CuttingTime", while ("Machine statistics", "Foo")
    /// returns "Foo". A state with no case here, such as "Magazine", returns the field name as
    /// given.
    /// </summary>
    public static string GetEventInfoTypePropertyName(string stateName, string stateFieldName)
    {
      switch (stateName)
      {
        case "Axis load":
          switch (stateFieldName)
          {
            case "Axis load, %":
              return nameof(AxisLoadEventInfo.Load);
            case "High load?":
              return nameof(AxisLoadEventInfo.HighLoad);
            default:
              return stateFieldName;
        }
        case "Actual feed rate(F)":
          // Single-field states use a ternary: only the one known display name is translated. Here
          // "Actual feed rate(F)" becomes "FeedRate", and anything else passes through.
          return stateFieldName == "Actual feed rate(F)" ? nameof(FeedRateEventInfo.FeedRate) : stateFieldName;
        case "Feedrate override":
          return stateFieldName == "Feedrate override, %" ? nameof(FeedRateOverrideEventInfo.Override) : stateFieldName;
        case "Machine mode":
          return stateFieldName == "Machine mode" ? nameof(MachineModeEventInfo.Mode) : stateFieldName;
        case "Machine state":
          // The display name "Machine state" maps to the property Type, whose name does not
          // resemble the display text.
          return stateFieldName == "Machine state" ? nameof(MachineStateEventInfo.Type) : stateFieldName;
        case "Machine statistics":
          switch (stateFieldName)
          {
            case "Total number of machined parts":
              return nameof(MachineStatisticsEventInfo.TotalNumberOfMachinedParts);
            case "Power-on period":
              return nameof(MachineStatisticsEventInfo.PowerOnPeriod);
            case "Automatic operation time":
              return nameof(MachineStatisticsEventInfo.AutomaticOperationTime);
            case "Cutting time":
              return nameof(MachineStatisticsEventInfo.CuttingTime);
            default:
              return stateFieldName;
        }
        case "Message":
          switch (stateFieldName)
          {
            case "Message":
              // The field called "Message" resolves to MessageIdentifier, the per-instance Guid of
              // MessageEventInfo.
              return nameof(MessageEventInfo.MessageIdentifier);
            case "Type":
              return nameof(MessageEventInfo.Type);
            case "Code":
              return nameof(MessageEventInfo.Code);
            case "Text":
              return nameof(MessageEventInfo.Text);
            case "Category":
              return nameof(MessageEventInfo.Category);
            default:
              return stateFieldName;
        }
        case "Messages":
          return stateFieldName == "Messages" ? nameof(MessageEventInfos.Messages) : stateFieldName;
        case "NC program":
          switch (stateFieldName)
          {
            case "Main program":
              return nameof(NCProgramEventInfo.MainProgram);
            case "Status":
              return nameof(NCProgramEventInfo.Status);
            default:
              return stateFieldName;
        }
        case "NC sub program":
          return stateFieldName == "Sub program" ? nameof(NCSubProgramEventInfo.SubProgram) : stateFieldName;
        case "Rapid traverse override":
          return stateFieldName == "Rapid traverse override, %" ? nameof(RapidTraverseOverrideEventInfo.Override) : stateFieldName;
        case "Spindle load":
          switch (stateFieldName)
          {
            case "Spindle load meter data":
              return nameof(SpindleLoadEventInfo.Load);
            // "High load?" also appears under "Axis load"; the state name decides which class's
            // HighLoad is meant, because the field string is the same in both.
            case "High load?":
              return nameof(SpindleLoadEventInfo.HighLoad);
            default:
              return stateFieldName;
        }
        case "Spindle override":
          return stateFieldName == "Spindle speed override, %" ? nameof(SpindleOverrideEventInfo.Override) : stateFieldName;
        case "Spindle speed":
          return stateFieldName == "Actual spindle speed" ? nameof(SpindleSpeedEventInfo.SpindleSpeed) : stateFieldName;
        case "MagazinePlace":
          // "Tool" maps to ToolIdent, the tool identifier string on MagazinePlaceEventInfo.
          return stateFieldName == "Tool" ? nameof(MagazinePlaceEventInfo.ToolIdent) : stateFieldName;
        case "ActiveTool":
          switch (stateFieldName)
          {
            case "TNum":
              return nameof(ActiveToolEventInfo.TNum);
            case "Ident":
              return nameof(ActiveToolEventInfo.Ident);
            default:
              return stateFieldName;
        }
        default:
          // "Magazine" and any unknown state land here and return the field name untouched.
          return stateFieldName;
      }
    }
  }
}
