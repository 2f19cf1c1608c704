/*
 * Work-center channel entry for an upload, which also collects its own error messages. Equality
 * and hash use only Id, so two channels of one work center compare equal and collapse in sets or
 * Distinct.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class WorkCenterItem {
  public required long Id { get; init; }
  public required string Name { get; init; }
  public required string Path { get; init; }
  public required long ServerId { get; init; }
  public required Guid DriverIdentifier { get; init; }
  public required int Channel { get; init; }
  public required string ChannelName { get; init; }

  private List<string> errors = [];
  public IEnumerable<string> Errors => errors;

  public void AddError(string error) {
    errors.Add(error);
  }
  public override bool Equals(object? obj) {
    if (obj != null && obj is WorkCenterItem other) {
      return other.Id == Id;
    }
    return false;
  }

  public override int GetHashCode() {
    return Id.GetHashCode();
  }
}
