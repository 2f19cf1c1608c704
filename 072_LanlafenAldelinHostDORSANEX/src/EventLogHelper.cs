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
    /// ServerStateDeviceProcessing.
    /// </summary>
    public static EventInfoType GetEventInfoTypeByEventTypeName(string serverStateName)
    {
      switch (serverStateName)
      {
        case "AxisLoadEvent":
          return EventInfoType.ServerStateAxisLoaded;
        case "FeedRateOverrideEvent":
          return EventInfoType.ServerStateFeedRateOverride;
        case "MachineStatisticsEvent":
          return EventInfoType.ServerStateMachineStatistics;
        case "FeedRateEvent":
          return EventInfoType.ServerStateFeedRate;
        case "MachineModeEvent":
          return EventInfoType.ServerStateMachineMode;
        case "MachineStateEvent":
          return EventInfoType.ServerStateMachineState;
        case "MessageEvent":
          return EventInfoType.ServerStateMessageSent;
        case "NCProgramEvent":
          return EventInfoType.ServerStateNCProgram;
        case "NCSubProgramEvent":
          return EventInfoType.ServerStateNCSubProgram;
        case "RapidTraverseOverrideEvent":
          return EventInfoType.ServerStateRapidTraverseOverride;
        case "SpindleLoadEvent":
          return EventInfoType.ServerStateSpindleLoaded;
        case "SpindleOverrideEvent":
          return EventInfoType.ServerStateSpindleOverride;
        case "SpindleSpeedEvent":
          return EventInfoType.ServerStateSpindleSpeed;
        default:
          return EventInfoType.ServerStateDeviceProcessing;
      }
    }
  }
}
