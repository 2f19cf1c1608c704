namespace Lanlafen.DORSANEX.EventManager;

/// <summary>
/// Defines different types of event infos.
/// </summary>
public enum EventInfoType
{
    /// <summary>
    /// Undefined.
    /// </summary>
    Undefinded = 0,

    /// <summary>
    /// Axis load.
    /// </summary>
    [EventName(EventInfoConsts.AxisLoad)]
    [EventField(EventInfoConsts.AxisLoad_AxisLoad)]
    [EventField(EventInfoConsts.AxisLoad_HighLoad)]
    AxisLoad,

    /// <summary>
    /// Rate of feed.
    /// </summary>
    [EventName(EventInfoConsts.FeedRate)]
    [EventField(EventInfoConsts.FeedRate_Actual)]
    FeedRate,

    /// <summary>
    /// Feedrare override.
    /// </summary>
    [EventName(EventInfoConsts.FeedRateOverrider)]
    [EventField(EventInfoConsts.FeedRateOverrider_Override)]
    FeedRateOverride,

    /// <summary>
    /// Equipment mode.
    /// </summary>
    [EventName(EventInfoConsts.MachineMode)]
    [EventField(EventInfoConsts.MachineMode_Mode)]
    MachineMode,

    /// <summary>
    /// Equipment state.
    /// </summary>
    [EventName(EventInfoConsts.MachineState)]
    [EventField(EventInfoConsts.MachineState_State)]
    MachineState,

    /// <summary>
    /// Equipment statistics.
    /// </summary>
    [EventName(EventInfoConsts.MachineStatistics)]
    [EventField(EventInfoConsts.MachineStatistics_TotalNumberOfMachinedParts)]
    [EventField(EventInfoConsts.MachineStatistics_PowerOnPeriod)]
    [EventField(EventInfoConsts.MachineStatistics_AutomaticOperationTime)]
    [EventField(EventInfoConsts.MachineStatistics_CuttingTime)]
    MachineStatistics,

    /// <summary>
    /// Message.
    /// </summary>
    [EventName(EventInfoConsts.Message)]
    [EventField(EventInfoConsts.Message_Message)]
    Message,

    /// <summary>
    /// Messages.
    /// </summary>
    [EventName(EventInfoConsts.Messages)]
    [EventField(EventInfoConsts.Messages_Messages)]
    Messages,

    /// <summary>
    /// Status of equipment program.
    /// </summary>
    [EventName(EventInfoConsts.NCProgram)]
    [EventField(EventInfoConsts.NCProgram_MainProgram)]
    [EventField(EventInfoConsts.NCProgram_Status)]
    NCProgram,

    /// <summary>
    /// NC sub program.
    /// </summary>
    [EventName(EventInfoConsts.NCSubProgram)]
    [EventField(EventInfoConsts.NCSubProgram_Subprogram)]
    NCSubProgram,

    /// <summary>
    /// Rapid traverse override.
    /// </summary>
    [EventName(EventInfoConsts.RapidTraverseOverride)]
    [EventField(EventInfoConsts.RapidTraverseOverride_Override)]
    RapidTraverseOverride,

    /// <summary>
    /// Spindle load.
    /// </summary>
    [EventName(EventInfoConsts.SpindleLoad)]
    [EventField(EventInfoConsts.SpindleLoad_Load)]
    [EventField(EventInfoConsts.SpindleLoad_High)]
    SpindleLoad,

    /// <summary>
    /// Spindle override.
    /// </summary>
    [EventName(EventInfoConsts.SpindleOverride)]
    [EventField(EventInfoConsts.SpindleOverride_Override)]
    SpindleOverride,

    /// <summary>
    /// Spindle speed.
    /// </summary>
    [EventName(EventInfoConsts.SpindleSpeed)]
    [EventField(EventInfoConsts.SpindleSpeed_Speed)]
    SpindleSpeed,

    /// <summary>
    /// Service param.
    /// </summary>
    Shared,

    /// <summary>
    /// Cutter.
    /// </summary>
    [EventName(EventInfoConsts.Magazine)]
    Magazine,

    /// <summary>
    /// Cutter in spindle.
    /// </summary>
    [EventName(EventInfoConsts.MagazinePlace)]
    [EventField(EventInfoConsts.MagazinePlace_Tool)]
    MagazinePlace,

    /// <summary>
    /// Tool in spindle
    /// </summary>
    [EventName(EventInfoConsts.ActiveTool)]
    [EventField(EventInfoConsts.ActiveTool_TNum)]
    [EventField(EventInfoConsts.ActiveTool_Ident)]
    ActiveTool,
}
