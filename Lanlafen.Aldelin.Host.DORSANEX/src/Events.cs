/*
 * Defines the messages for downtime classification: job start and stop, schedule changes, downtime
 * closure, user-supplied downtime info and reason assignment. Each carries a user SID and a
 * completion source that its sender can await.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class ClassificationEvent
{
    public required string UserSid { get; set; }
    /// <summary>
    /// Each event creates its own source. The handler completes it and the producer awaits its
    /// Task, which carries no result value.
    /// </summary>
    public TaskCompletionSource TaskCompletionSource { get; } = new();
}

public class JobStartedClassificationEvent : ClassificationEvent
{
    public long WorkCenterId { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public ProductionType JobProductionType { get; set; }
}

public class JobStoppedClassificationEvent : ClassificationEvent
{
    public long WorkCenterId { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public ProductionType JobProductionType { get; set; }
}

public class ScheduleStateChangedClassificationEvent : ClassificationEvent
{
    public long WorkCenterId { get; set; }
    public DateTimeOffset TimeStamp { get; set; }
    public ShiftInfo? Shift { get; set; }
    public BreakInfo? Break { get; set; }
}

public class DowntimeClosedClassificationEvent : ClassificationEvent
{
    /// <summary>
    /// Required members must be set in the object initializer, so this event cannot be created
    /// without a record id and timestamp.
    /// </summary>
    public required long WorkCenterStateRecordId { get; set; }
    public required DateTimeOffset Timestamp { get; set; }
}

public class UserClassificationEvent : ClassificationEvent
{
    public required long WorkCenterStateRecordId { get; set; }
    public required DowntimeInfoModel DowntimeInfoModel { get; set; }
}

public class SetReasonClassificationEvent : ClassificationEvent
{
    public long DowntimeReasonId { get; set; }
    public long ReferenceBookReasonOfDowntimeId { get; set; }
    public string? OperatorComment { get; set; }
}
