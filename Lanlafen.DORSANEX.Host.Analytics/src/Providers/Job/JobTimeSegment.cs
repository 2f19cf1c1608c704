/*
 * Read-only time segment pairing start and end instants with a production type; object
 * initializers must set all three.
 */
using System.Diagnostics;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.Job;

[DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct JobTimeSegment : ITimeSegment
{
    public required DateTimeOffset Start { get; init; }

    public required DateTimeOffset End { get; init; }

    public required ProductionType ProductionType { get; init; }

    /// <summary>
    /// Shows both instants in local time in the debugger only; the stored values keep their
    /// original offsets.
    /// </summary>
    private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {ProductionType}";
}
