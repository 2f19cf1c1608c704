using System;
using System.Diagnostics;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.MachineMode
{

  /// <summary>
  /// <see cref="MachineMode"/> record.
  /// </summary>
  /// <param name="Start"><inheritdoc/>.</param>
  /// <param name="End"><inheritdoc/>.</param>
  /// <param name="Mode"><see cref="MachineMode"/> value.</param>
  [DebuggerDisplay("{DebuggerDisplay}")]
  public readonly struct MachineModeRecordModel: ITimeSegment
  {
    /// <inheritdoc/>
    public required long Id { get; init; }

    /// <inheritdoc/>
    public required DateTimeOffset Start { get; init; }

    /// <inheritdoc/>
    public required DateTimeOffset End { get; init; }

    /// <summary>
    /// <see cref="MachineMode"/> value.
    /// </summary>
    public required Lanlafen.DORSANEX.Contracts.MachineMode Mode { get; init; }

    // Debugger

    private string DebuggerDisplay => $"{this.Start.ToLocalTime()} - {this.End.ToLocalTime()}, {this.Mode}";
  }
}
