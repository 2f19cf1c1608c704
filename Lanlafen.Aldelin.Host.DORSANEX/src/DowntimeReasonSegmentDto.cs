/*
 * One row of the downtime list sent to clients, built from an internal segment. Start and End are
 * already clipped to the requested period, and End stays null for a record with no end date.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class DowntimeReasonSegmentDto
{
    public required long Id { get; set; }

    public required ReferenceBookReasonsOfDowntimeDto Reason { get; set; }

    /// <summary>
    /// True when more than one returned segment shares this row's downtime info record.
    /// </summary>
    public required bool Split { get; set; }

    public required IdNameModel WorkCenter { get; set; }

    public required long EquipmentStateRecordId { get; set; }

    public required MachineStateType MachineStateType { get; set; }

    public required DateTimeOffset Start { get; set; }

    public required DateTimeOffset? End { get; set; }

    public required DowntimeStatus Status { get; set; }
}
