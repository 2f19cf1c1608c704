/*
 * Gives, for each component and batch, the reserved quantity next to the residue quantity.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JobComponentResidueDto
{
  public long Id { get; set; }
  public long ComponentId { get; set; }
  public string Batch { get; set; }
  public decimal ReservedQuantity { get; set; }
  public decimal ResidueQuantity { get; set; }
}
