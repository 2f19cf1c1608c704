/*
 * Reserves a quantity of a component for a job. Id, component and quantity must be set, while
 * batch and unit may stay null.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JobComponentReservationDto
{
  public required long Id { get; set; }

  public required long ComponentId { get; set; }

  public required string ComponentName { get; set; }

  public string Batch { get; set; }

  public required decimal Quantity { get; set; }

  public MeasureUnitBaseModel MeasureUnit { get; set; }
}
