/*
 * Pairs a component with the quantity of it that a job uses.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JobComponentDto
{
  public long Id { get; set; }
  public ComponentDto Component { get; set; }
  public decimal Quantity { get; set; }
}
