/*
 * Transform setting subtype that carries script content as text.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts;

public class ProgramTransformByScriptConfig : ProgramTransformConfigExtension
{
  public string Content { get; set; }
}
