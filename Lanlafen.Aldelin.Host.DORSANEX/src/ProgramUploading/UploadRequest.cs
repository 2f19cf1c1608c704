/*
 * Upload request naming work-center channels, program versions, subprogram versions and program
 * links. PackIdentifier defaults to Guid.Empty; CreatedBy and CreatedAt are internal and marked
 * IgnoreDataMember, and CreatedAt defaults to the construction time.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class UploadRequest {
  public required WorkCenterItemRequest[] WorkCenters { get; init; }
  public required ProgramVersionUploadRequest[] ProgramVersions { get; init; }
  public required SubprogramVersionUploadRequest[] SubprogramVersions { get; init; }
  public required ProgramLinkUploadRequest[] ProgramLinks { get; init; }
  public Guid PackIdentifier { get; set; } = Guid.Empty;
  [IgnoreDataMember]
  internal string CreatedBy { get; set; } = string.Empty;
  [IgnoreDataMember]
  internal DateTimeOffset CreatedAt { get; set; } = DateTimeOffset.Now;
}
