/*
 * Holds one machine state over a start-to-end span as an immutable value that implements
 * ITimeSegment.
 */
using System.Diagnostics;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.DORSANEX.Host.Analytics.Providers.ChannelState;

[DebuggerDisplay("{DebuggerDisplay}")]
public readonly struct ChannelStateRecordModel : ITimeSegment
{
  public required long Id { get; init; }

  public required DateTimeOffset Start { get; init; }

  public required DateTimeOffset End { get; init; }

  public required MachineStateType Type { get; init; }

  /// <summary>
  /// Shows both bounds in local time for the debugger only; the stored values keep their own
  /// offsets.
  /// </summary>
  private string DebuggerDisplay => $"{Start.ToLocalTime()} - {End.ToLocalTime()}, {Type}";
}
