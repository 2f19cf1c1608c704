/*
 * Turns an event type name into an EventInfoType value through one switch in a static method that
 * reads and keeps no state, so it can be called from anywhere in any order.
 */
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps event type names from status feeds onto event categories.
  /// </summary>
  public static class EventLogHelper
  {
    /// <summary>
    /// Matching is exact and case-sensitive; null or any unlisted name falls back to
    /// Undefinded.
    /// </summary>
    public static EventInfoType GetEventInfoTypeByEventTypeName(string serverStateName)
    {
      switch (serverStateName)
      {
        // Each listed name is its category name plus an "Event" suffix, so "SpindleSpeedEvent"
        // becomes SpindleSpeed; a name without the suffix does not match.
        case "AxisLoadEvent":
          return EventInfoType.AxisLoad;
        case "FeedRateOverrideEvent":
          return EventInfoType.FeedRateOverride;
        case "MachineStatisticsEvent":
          return EventInfoType.MachineStatistics;
        case "FeedRateEvent":
          return EventInfoType.FeedRate;
        case "MachineModeEvent":
          return EventInfoType.MachineMode;
        case "MachineStateEvent":
          return EventInfoType.MachineState;
        case "MessageEvent":
          return EventInfoType.Message;
        case "NCProgramEvent":
          return EventInfoType.NCProgram;
        // Sub-program events get their own category rather than sharing the NCProgram one.
        case "NCSubProgramEvent":
          return EventInfoType.NCSubProgram;
        case "RapidTraverseOverrideEvent":
          return EventInfoType.RapidTraverseOverride;
        case "SpindleLoadEvent":
          return EventInfoType.SpindleLoad;
        case "SpindleOverrideEvent":
          return EventInfoType.SpindleOverride;
        case "SpindleSpeedEvent":
          return EventInfoType.SpindleSpeed;
        // Every unmatched string ends here, including a listed name with different letter case.
        default:
          return EventInfoType.Undefinded;
      }
    }
  }
}
