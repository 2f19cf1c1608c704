/*
 * Upload setting subtype that carries script content as text.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramUploadByScriptConfig : ProgramUploadConfigExtension
{
  public string Content { get; set; }
}
