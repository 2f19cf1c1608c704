/*
 * Immutable record of one machine message spanning a start and end time, with its type and text,
 * usable as a time segment.
 */
using System.Diagnostics;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.Messages;

[DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct MessageRecordModel : ITimeSegment
{
    public required long Id { get; init; }

    public required DateTimeOffset Start { get; init; }

    public required DateTimeOffset End { get; init; }

    public required MachineMessageType Type { get; init; }

    public required string Text { get; init; }

    /// <summary>
    /// The debugger view converts both times to local time, so the offsets shown can differ from
    /// the stored ones.
    /// </summary>
    private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {Type}, {Text}";
}
