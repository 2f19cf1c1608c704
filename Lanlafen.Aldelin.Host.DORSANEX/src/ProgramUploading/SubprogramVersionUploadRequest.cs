/*
 * Requests one subprogram version by its Id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class SubprogramVersionUploadRequest {
  public required long Id { get; init; }
}
