/*
 * Holds one record as an immutable value: an id, a start and end time and a main program name,
 * each required when initialized; the debugger view shows the range in local time.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.ControlProgram;

[System.Diagnostics.DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct ControlProgramRecordModel: ITimeSegment
{
    public required long Id { get; init; }
    public required DateTimeOffset Start { get; init; }
    /// <summary>
    /// Nothing here checks End against Start, so the struct accepts any pair.
    /// </summary>
    public required DateTimeOffset End { get; init; }
    public required string MainProgram { get; init; }


    // Debugger Display

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA1822:Mark members as static", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")]
    private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {MainProgram}";
}
