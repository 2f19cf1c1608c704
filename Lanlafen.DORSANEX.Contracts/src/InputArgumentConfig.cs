/*
 * Pairs an input identifier with the source text for that input.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class InputArgumentConfig
{
  public string InputId { get; set; }

  public string InputSource { get; set; }
}
