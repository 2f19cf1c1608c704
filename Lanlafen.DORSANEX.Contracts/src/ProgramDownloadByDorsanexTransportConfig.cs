namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Download sent over the DORSANEX transport to the node in TargetNode.
/// </summary>
public class ProgramDownloadByDorsanexTransportConfig : ProgramDownloadConfigExtension
{
  public string TargetNode { get; set; }
}
