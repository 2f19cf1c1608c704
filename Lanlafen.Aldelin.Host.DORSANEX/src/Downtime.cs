/*
 * Builds a flat downtime record from a DowntimeInfo: the work center id, state type and time span
 * come from its Record, and each attached downtime reason becomes one fragment.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Downtime
{
    public long WorkCenterId { get; init; }
    public MachineStateType MachineState { get; init; }
    public DateTimeOffset Start { get; init; } 
    public DateTimeOffset? End { get; init; }
    public DowntimeFragment[] Fragments { get; init; }

    public Downtime(DowntimeInfo downtimeInfo)
    {
        WorkCenterId = downtimeInfo.Record.Equipment.Id;
        MachineState = downtimeInfo.Record.Type;
        Start = downtimeInfo.Record.StartDate;
        End = downtimeInfo.Record.EndDate;
        // Sorting by start date makes fragments read in time order whatever order the reasons
        // arrive in; LINQ's OrderBy is stable, so reasons with equal start dates keep their input
        // order.
        Fragments = downtimeInfo.DowntimeReasons.OrderBy(x => x.StartDate)
            .Select(r => new DowntimeFragment
            {
                Start = r.StartDate,
                End = r.EndDate,
                Comment = r.OperatorComment,
                UserSid = r.User.SID,
                ReasonId = (long?)r.Reason.Id,
                SystemDefinedReasonOfDowntime = r.Reason.SystemDefinedReasonOfDowntime
            }).ToArray();
    }
}
