/*
 * Immutable records that name a shift or a break by id, name id, name and color, and show the name
 * in the debugger.
 */
using System.Diagnostics;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DebuggerDisplay("{DebuggerDisplay}")]
public record ShiftInfo
{
  public required long Id { get; init; }

  public required long ShiftNameId { get; init; }

  public required string ShiftName { get; init; }

  public required string ShiftColor { get; init; }

  private string DebuggerDisplay => ShiftName ?? "";
}

[DebuggerDisplay("{DebuggerDisplay}")]
public record BreakInfo
{
  public required long Id { get; init; }

  public required long BreakNameId { get; init; }

  public required string BreakName { get; init; }

  /// <summary>
  /// Unlike ShiftColor this may be null, but it must still be set on creation.
  /// </summary>
  public required string? BreakColor { get; init; }

  private string DebuggerDisplay => BreakName ?? "";
}
