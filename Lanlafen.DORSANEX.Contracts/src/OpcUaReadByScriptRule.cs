/*
 * Read rule that carries a named script's content as text.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaReadByScriptRule : OpcUaReadRule
{
  public string Name { get; set; }

  public string Content { get; set; }
}
