/*
 * Transform setting subtype that carries rename script content as text.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts;

public class ProgramRenameByScriptConfig : ProgramTransformConfigExtension
{
  public string Content { get; set; }
}
