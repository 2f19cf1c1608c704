/*
 * Download setting subtype that names a target node as text.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramDownloadByTemporaryFileTransferConfig : ProgramDownloadConfigExtension
{
  public string TargetNode { get; set; }
}
