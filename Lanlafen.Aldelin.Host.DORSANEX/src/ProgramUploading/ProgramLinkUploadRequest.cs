/*
 * Requests one program link by its Id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class ProgramLinkUploadRequest  {
  public required long Id { get; init; }
}
