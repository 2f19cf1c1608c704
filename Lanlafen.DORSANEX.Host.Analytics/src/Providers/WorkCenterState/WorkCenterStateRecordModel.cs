using System.Diagnostics;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterState;

/// <summary>
/// A work center state segment (an equipment state record clipped to the requested window).
/// </summary>
[DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct WorkCenterStateRecordModel : ITimeSegment
{
  public required long Id { get; init; }

  public required DateTimeOffset Start { get; init; }

  public required DateTimeOffset End { get; init; }

  /// <summary>
  /// The machine state held for the whole segment.
  /// </summary>
  public required MachineStateType Type { get; init; }

  private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {Type}";
}
