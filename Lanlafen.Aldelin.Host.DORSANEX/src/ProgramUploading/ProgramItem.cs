/*
 * Describes one control program to upload, identified by its Id together with its Source; two
 * items are equal, and hash alike, when both match, whatever their other fields hold. The
 * error-message constructor yields an item that starts with one error, but callers must still set
 * the required Id and Source in an initializer.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class ProgramItem {
  public required long Id { get; init; }
  public required ControlProgramSource Source { get; init; }
  public string? Name { get; init; }
  public string? FileName { get; init; }
  public byte[]? Data { get; init; }
  public DateTimeOffset? ModificationDate { get; init; }
  public bool? Deployed { get; init; }
  public string? Category { get; init; }
  public string? Comment { get; init; }
  private readonly List<string> errors = new();
  public IEnumerable<string> Errors => errors;

  public ProgramItem() { }

  public ProgramItem(string errorMessage) {
    errors.Add(errorMessage);
  }

  public override bool Equals(object? obj) {
    if (obj != null && obj is ProgramItem other) {
      return other.Id == Id && other.Source == Source;
    }
    return false;
  }

  public override int GetHashCode() {
    return HashCode.Combine(Id, Source);
  }
} 
