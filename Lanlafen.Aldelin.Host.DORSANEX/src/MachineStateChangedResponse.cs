/*
 * Payload for a machine state event. TimeStamp and EventStartTime both mirror StartDate, and
 * EventEndTime mirrors EndDate, so only the stored dates need to be set.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateChangedResponse
{
    public MachineStateType Type { get; set; }

    public long Id { get; set; }

    public Guid DriverIdentifier { get; set; }

    public DateTimeOffset TimeStamp => StartDate;

    public DateTimeOffset EventStartTime => StartDate;

    public DateTimeOffset? EventEndTime => EndDate;

    public Guid DriverStateIdentifier { get; set; }

    public int Number { get; set; }

    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset? EndDate { get; set; }

    /// <summary>
    /// Built from the enum name of Type, or from its number when the value has no named member.
    /// </summary>
    public string EventLogId => $"MachineStateEvent{Type}";
}
