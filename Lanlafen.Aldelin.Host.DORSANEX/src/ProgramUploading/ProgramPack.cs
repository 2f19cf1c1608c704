/*
 * Groups flat upload entries under one pack id, with the pack's state, creation time and creator,
 * which defaults to empty.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class ProgramPack {
  public required Guid Identifier { get; set; }
  public required ProgressState State { get; set; }
  public required ProgramLoadingFlatItem[] Items { get; init; }
  public DateTimeOffset CreatedAt { get; set; }
  public string CreatedBy { get; set; } = string.Empty;
}
