/*
 * Identifies a component by id and name, and JobComponentDto embeds it.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class ComponentDto
{
  public long Id { get; set; }
  public string Name { get; set; }
}
