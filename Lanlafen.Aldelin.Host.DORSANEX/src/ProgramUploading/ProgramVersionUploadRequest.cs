/*
 * Requests one program version by Id; AttachLinkedSubprograms is false unless set.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class ProgramVersionUploadRequest {
  public required long Id { get; init; }
  public bool AttachLinkedSubprograms { get; init; }
}
