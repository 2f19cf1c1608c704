/*
 * Builds a set of placeholder tags, such as {SpindleSpeed.SpindleSpeed}, each mapped to a function
 * that returns a readable caption. A static table pairs each event type with a tag prefix and the
 * property names it exposes. The constructor expands that table into Items, with one key for each
 * prefix and property pair, and each value is a closure over the title service.
 * GetEventTypeTagName reads the same table to turn a type into its prefix. Captions are fetched
 * only when a delegate runs, so the title service passed in must stay usable for as long as Items
 * is used.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The tag keys are fixed by the static tables, so every instance gets the same key set. Instances
/// differ only in the title service their delegates call.
/// </summary>
public class EventInfoDescriptionTagCollection : IDescriptionTagCollection
{
    /// <summary>
    /// Base properties shared by every event tag; derived lists spread this array first so the
    /// common fields always come before the specific ones.
    /// </summary>
    private static readonly string[] EventInfoPropertyNames =
    [
        nameof(EventInfo.DriverIdentifier),
        nameof(EventInfo.TimeStamp),
        nameof(EventInfo.DriverStateIdentifier),
        nameof(EventInfo.StateName),
        nameof(EventInfo.Class),
        nameof(EventInfo.Number),
        nameof(EventInfo.EventInfoType),
        nameof(EventInfo.Error),
        nameof(EventInfo.Ignore),
    ];

    /// <summary>
    /// The nine base names plus EquipmentIds. ActiveTool, Magazine and MagazinePlace spread this
    /// list, so they get the equipment field as well as the base fields. For example, ActiveTool
    /// gets 9 + 1 + 2 = 12 tags.
    /// </summary>
    private static readonly string[] EquipmentsEventInfoPropertyNames = [..EventInfoPropertyNames, nameof(EquipmentsEventInfo.EquipmentIds)];
    /// <summary>
    /// This list does not spread the base EventInfo names, so MaintenanceJob tags cover only these
    /// 13 properties.
    /// </summary>
    private static readonly string[] MaintenanceForSignalPropertyNames = [nameof(MaintenanceForSignal.Status), nameof(MaintenanceForSignal.EquipmentName), nameof(MaintenanceForSignal.ScheduledStart), nameof(MaintenanceForSignal.ScheduledEnd), nameof(MaintenanceForSignal.ActualStart), nameof(MaintenanceForSignal.ActualEnd), nameof(MaintenanceForSignal.StartOperator), nameof(MaintenanceForSignal.EndOperator), nameof(MaintenanceForSignal.ExternalIdentifier), nameof(MaintenanceForSignal.Description), nameof(MaintenanceForSignal.Comment), nameof(MaintenanceForSignal.Type), nameof(MaintenanceForSignal.Reason)];
    /// <summary>
    /// Many of these names also appear in the maintenance list, for example Status and
    /// EquipmentName. The keys still differ by prefix, {ProductionJob.Status} against
    /// {MaintenanceJob.Status}, so the constructor's Add calls do not collide.
    /// </summary>
    private static readonly string[] ProductionJobForSignalPropertyNames = [nameof(ProductionJobForSignal.Order), nameof(ProductionJobForSignal.BatchNumber), nameof(ProductionJobForSignal.ScheduledQuantity), nameof(ProductionJobForSignal.ProductionType), nameof(ProductionJobForSignal.ProductCode), nameof(ProductionJobForSignal.ProductName), nameof(ProductionJobForSignal.TechnologyVersionName), nameof(ProductionJobForSignal.TechnologyStage), nameof(ProductionJobForSignal.Status), nameof(ProductionJobForSignal.EquipmentName), nameof(ProductionJobForSignal.ScheduledStart), nameof(ProductionJobForSignal.ScheduledEnd), nameof(ProductionJobForSignal.ActualStart), nameof(ProductionJobForSignal.ActualEnd), nameof(ProductionJobForSignal.ActualAccepted), nameof(ProductionJobForSignal.ActualUndefined), nameof(ProductionJobForSignal.ActualRejected), nameof(ProductionJobForSignal.StartOperator), nameof(ProductionJobForSignal.EndOperator), nameof(ProductionJobForSignal.ExternalIdentifier), nameof(ProductionJobForSignal.Description), nameof(ProductionJobForSignal.Comment)];
    /// <summary>
    /// DriverIdentifier and TimeStamp are listed explicitly instead of spreading the base array. As
    /// a result, these are the only base fields this type gets as tags, for 10 tags in all.
    /// </summary>
    private static readonly string[] DonwtimeReasonForSignalPropertyNames = [nameof(DonwtimeReasonForSignal.DriverIdentifier), nameof(DonwtimeReasonForSignal.TimeStamp), nameof(DonwtimeReasonForSignal.EventStartTime), nameof(DonwtimeReasonForSignal.EventEndTime), nameof(DonwtimeReasonForSignal.Name), nameof(DonwtimeReasonForSignal.SystemDefinedReasonOfDowntime), nameof(DonwtimeReasonForSignal.Status), nameof(DonwtimeReasonForSignal.OperatorComment), nameof(DonwtimeReasonForSignal.ReasonRefId), nameof(DonwtimeReasonForSignal.DowntimeId)];
        /// <summary>
        /// This list is registered under the prefix "EquipmentShiftStarted", so its keys look like
        /// {EquipmentShiftStarted.WorkCenterId}. GetEventTypeTagName also returns that prefix for
        /// this type rather than a name derived from the type.
        /// </summary>
        private static readonly string[] WorkCenterScheduleStateChangedPropertyNames = [
        nameof(WorkCenterScheduleStateChanged.WorkCenterId), nameof(WorkCenterScheduleStateChanged.DriverIdentifier),
        nameof(WorkCenterScheduleStateChanged.TimeStamp), nameof(WorkCenterScheduleStateChanged.EventStartTime),
        nameof(WorkCenterScheduleStateChanged.EventEndTime), nameof(WorkCenterScheduleStateChanged.IsWorkingTime), nameof(WorkCenterScheduleStateChanged.IsBreak)
    ];

    /// <summary>
    /// Each entry yields one tag per property in the form {TagName.Property}, e.g.
    /// {FeedRate.FeedRate}. A property name repeated within one entry, or a TagName reused across
    /// entries, makes the constructor throw on the duplicate key.
    /// </summary>
    private static readonly EventTagDefinition[] EventTagDefinitions =
    [
        new(typeof(ActiveToolEventInfo), "ActiveTool", [..EquipmentsEventInfoPropertyNames, nameof(ActiveToolEventInfo.TNum), nameof(ActiveToolEventInfo.Ident)]),
        new(typeof(AxisLoadEventInfo), "AxisLoad", [..EventInfoPropertyNames, nameof(AxisLoadEventInfo.Load), nameof(AxisLoadEventInfo.HighLoad)]),
        new(typeof(EquipmentsEventInfo), "Equipments", EquipmentsEventInfoPropertyNames),
        new(typeof(FeedRateEventInfo), "FeedRate", [..EventInfoPropertyNames, nameof(FeedRateEventInfo.FeedRate)]),
        new(typeof(FeedRateOverrideEventInfo), "FeedRateOverride", [..EventInfoPropertyNames, nameof(FeedRateOverrideEventInfo.Override)]),
        new(typeof(MachineModeEventInfo), "MachineMode", [..EventInfoPropertyNames, nameof(MachineModeEventInfo.Mode)]),
        new(typeof(MachineStateEventInfo), "MachineState", [..EventInfoPropertyNames, nameof(MachineStateEventInfo.Type)]),
        new(typeof(MachineStatisticsEventInfo), "MachineStatistics", [..EventInfoPropertyNames, nameof(MachineStatisticsEventInfo.TotalNumberOfMachinedParts),
            nameof(MachineStatisticsEventInfo.PowerOnPeriod), nameof(MachineStatisticsEventInfo.AutomaticOperationTime),
            nameof(MachineStatisticsEventInfo.CuttingTime)]),
        new(typeof(MagazineEventInfo), "Magazine", [..EquipmentsEventInfoPropertyNames, nameof(MagazineEventInfo.Places)]),
        new(typeof(MagazinePlaceEventInfo), "MagazinePlace", [..EquipmentsEventInfoPropertyNames, nameof(MagazinePlaceEventInfo.MagazineNumber),
            nameof(MagazinePlaceEventInfo.PlaceNumber), nameof(MagazinePlaceEventInfo.ToolNumber),
            nameof(MagazinePlaceEventInfo.ToolIdent), nameof(MagazinePlaceEventInfo.State), nameof(MagazinePlaceEventInfo.Edges)]),
        new(typeof(MessageEventInfo), "Message", [..EventInfoPropertyNames, nameof(MessageEventInfo.MessageIdentifier), nameof(MessageEventInfo.Type),
            nameof(MessageEventInfo.Code), nameof(MessageEventInfo.Text), nameof(MessageEventInfo.Category)]),
        new(typeof(NCProgramEventInfo), "NCProgram", [..EventInfoPropertyNames, nameof(NCProgramEventInfo.MainProgram), nameof(NCProgramEventInfo.Status)]),
        new(typeof(NCSubProgramEventInfo), "NCSubProgram", [..EventInfoPropertyNames, nameof(NCSubProgramEventInfo.SubProgram)]),
        new(typeof(RapidTraverseOverrideEventInfo), "RapidTraverseOverride", [..EventInfoPropertyNames, nameof(RapidTraverseOverrideEventInfo.Override)]),
        new(typeof(SpindleLoadEventInfo), "SpindleLoad", [..EventInfoPropertyNames, nameof(SpindleLoadEventInfo.Load), nameof(SpindleLoadEventInfo.HighLoad)]),
        new(typeof(SpindleOverrideEventInfo), "SpindleOverride", [..EventInfoPropertyNames, nameof(SpindleOverrideEventInfo.Override)]),
        new(typeof(SpindleSpeedEventInfo), "SpindleSpeed", [..EventInfoPropertyNames, nameof(SpindleSpeedEventInfo.SpindleSpeed)]),

        new(typeof(DonwtimeReasonForSignal), "DonwtimeReasonForSignal", DonwtimeReasonForSignalPropertyNames),
        new(typeof(MaintenanceForSignal), "MaintenanceJob", MaintenanceForSignalPropertyNames),
        new(typeof(ProductionJobForSignal), "ProductionJob", ProductionJobForSignalPropertyNames),
        new(typeof(WorkCenterScheduleStateChanged), "EquipmentShiftStarted", WorkCenterScheduleStateChangedPropertyNames),
    ];

    /// <summary>
    /// Type serves two purposes: it is matched by exact equality in GetEventTypeTagName, and it is
    /// passed to the title service. A subclass of a listed type therefore gets no entry and takes
    /// the name-derived fallback. PropertyNames is not checked against Type here; nameof only
    /// ensures each name exists on the type it was written against.
    /// </summary>
    private sealed record EventTagDefinition(Type Type, string TagName, string[] PropertyNames);

    /// <summary>
    /// Falls back to the type name with every "EventInfo" occurrence removed, e.g.
    /// SpindleSpeedEventInfo gives SpindleSpeed, so unlisted types still get a tag prefix.
    /// </summary>
    public static string GetEventTypeTagName(Type typeOfEventInfo)
        => EventTagDefinitions.FirstOrDefault(definition => definition.Type == typeOfEventInfo)?.TagName ??
           typeOfEventInfo.Name.Replace("EventInfo", string.Empty);

    /// <summary>
    /// The setter is public, so assigning a new dictionary after construction replaces every
    /// generated tag. Keys include the surrounding braces.
    /// </summary>
    public Dictionary<string, Func<string>> Items { get; set; } = new();

    /// <summary>
    /// Items.Add is used instead of the indexer so a duplicate tag fails at startup rather than
    /// silently overwriting an earlier one.
    /// </summary>
    public EventInfoDescriptionTagCollection(ITitleService titleService)
    {
        // The total key count is the sum of all list lengths. For example, FeedRate adds 9 + 1 =
        // 10 keys, and MagazinePlace adds 9 + 1 + 6 = 16.
        foreach (var eventTagDefinition in EventTagDefinitions)
        {
            // In the interpolated key, "{{" gives a literal brace before the tag name and "}}"
            // closes it. The foreach variables are fresh on each iteration, so each lambda keeps
            // its own definition and property name rather than the last ones seen.
            foreach (var propertyName in eventTagDefinition.PropertyNames)
                Items.Add($"{{{eventTagDefinition.TagName}.{propertyName}}}",
                    () =>
                    {
                        // Captions are resolved inside the delegate, not here, so each call
                        // reflects the caption current at that time.
                        var eventCaption = titleService.GetCaption(eventTagDefinition.Type);
                        // For base fields, the property caption is requested with the concrete
                        // event type, for example (FeedRateEventInfo, "TimeStamp"), not with
                        // EventInfo.
                        var propertyCaption = titleService.GetCaption(eventTagDefinition.Type, propertyName);

                        // The two captions are joined with a dot, matching the key's shape. For
                        // example, captions "Feed rate" and "Time stamp" give "Feed rate.Time
                        // stamp". Nothing is cached, so every call makes two title-service
                        // lookups.
                        return $"{eventCaption}.{propertyCaption}";
                    });
        }
    }
}
