/*
 * Base for event descriptors: each instance fixes an event's name, state name, enum value,
 * provider type, payload type and field descriptors at construction. The class also holds one
 * shared static instance of each concrete descriptor. Subclasses supply every value through the
 * base constructor, so no property changes afterwards. WellKnownEvents lists seventeen of these
 * instances; Shared is a static field but is not in the list.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.EventManager
{
  public abstract class EventInfoDescriptor
  {
    public static readonly ActiveToolEventInfoDescriptor ActiveTool = new();
    public static readonly AxisLoadEventInfoDescriptor AxisLoad = new();
    public static readonly FeedRateEventInfoDescriptor FeedRate = new();
    public static readonly FeedRateOverrideEventInfoDescriptor FeedRateOverride = new();
    public static readonly MachineModeEventInfoDescriptor MachineMode = new();
    public static readonly MachineStateEventInfoDescriptor MachineState = new();
    public static readonly MachineStatisticsEventInfoDescriptor MachineStatistics = new();
    public static readonly MagazineEventInfoDescriptor Magazine = new();
    public static readonly MagazinePlaceEventInfoDescriptor MagazinePlace = new();
    public static readonly MessageEventInfoDescriptor Message = new();
    public static readonly MessagesEventInfoDescriptor Messages = new();
    public static readonly NcProgramEventInfoDescriptor NCProgram = new();
    public static readonly NcSubProgramEventInfoDescriptor NCSubProgram = new();
    public static readonly RapidTraverseOverrideEventInfoDescriptor RapidTraverseOverride = new();
    public static readonly SpindleLoadEventInfoDescriptor SpindleLoad = new();
    public static readonly SpindleOverrideEventInfoDescriptor SpindleOverride = new();
    public static readonly SpindleSpeedEventInfoDescriptor SpindleSpeed = new();
    public static readonly SharedEventInfoDescriptor Shared = new();
    /// <summary>
    /// Static initializers run in textual order, so this list has to come after the fields above;
    /// moved earlier, it would capture null entries.
    /// </summary>
    public static IReadOnlyList<EventInfoDescriptor> WellKnownEvents { get; } =
      [
        AxisLoad,
        FeedRate,
        FeedRateOverride,
        MachineMode,
        MachineState,
        MachineStatistics,
        Message,
        Messages,
        NCProgram,
        NCSubProgram,
        RapidTraverseOverride,
        SpindleLoad,
        SpindleOverride,
        SpindleSpeed,
        Magazine,
        MagazinePlace,
        ActiveTool
      ];

    public string Name { get; }
    public string StateName { get; }
    public EventInfoType Value { get; }
    public EventInfoProviderType ProviderType { get; }
    /// <summary>
    /// Holds the payload class, such as ActiveToolEventInfo, not the descriptor's own type.
    /// </summary>
    public Type Type { get; }
    public IReadOnlyCollection<EventInfoFieldDescriptor> Fields { get; }

    /// <summary>
    /// The fields argument is stored as given rather than copied, so Fields is the params array
    /// itself; called with no field arguments, it is an empty array.
    /// </summary>
    public EventInfoDescriptor(string name, string stateName, EventInfoType value, EventInfoProviderType providerType, Type type, params EventInfoFieldDescriptor[] fields)
    {
      Name = name;
      StateName = stateName;
      Value = value;
      ProviderType = providerType;
      Type = type;
      Fields = fields;
    }
  }
}
