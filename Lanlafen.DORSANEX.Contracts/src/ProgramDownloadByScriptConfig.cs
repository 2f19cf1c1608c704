/*
 * Download setting subtype that carries script content as text.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramDownloadByScriptConfig : ProgramDownloadConfigExtension
{
  public string Content { get; set; }
}
