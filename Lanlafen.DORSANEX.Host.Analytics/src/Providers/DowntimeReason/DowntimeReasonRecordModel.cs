/*
 * Holds one downtime record as an immutable value: id, start and end time, downtime status and
 * reason id, each required when initialized; the debugger view shows the local-time range, reason
 * id and status.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;

[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct DowntimeReasonRecordModel: ITimeSegment
{
    public required long Id { get; init; }
    public required DateTimeOffset Start { get; init; }
    public required DateTimeOffset End { get; init; }
    public required DowntimeStatus Status { get; init; }
    /// <summary>
    /// DowntimeReasonRecordProvider sets this to 0 for Active records, whatever reason the entity
    /// holds.
    /// </summary>
    public required long DowntimeReasonId { get; init; }


    // Debugger Display

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA1822:Mark members as static", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")]
    private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {DowntimeReasonId}, {Status}";
}
