/*
 * Immutable value record for one time segment with an identifier and subprogram name, exposed
 * through ITimeSegment; every property must be set at construction.
 */
using System.Diagnostics;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.Subprogram;

[DebuggerDisplay("{DebuggerDisplay}")]
public readonly record struct SubprogramRecordModel : ITimeSegment
{
	public required long Id { get; init; }

	public required DateTimeOffset Start { get; init; }

	public required DateTimeOffset End { get; init; }

	public required string SubprogramName { get; init; }

	/// <summary>
	/// Debugger view converts both endpoints to local time, so shown times may differ from the
	/// stored offsets.
	/// </summary>
	private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {SubprogramName}";
}
