/*
 * Asks for one work center, by id, on one channel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.ProgramUploading;

public class WorkCenterItemRequest  {
  public required long WorkCenter { get; init; }
  public required int Channel { get; init; }
}
