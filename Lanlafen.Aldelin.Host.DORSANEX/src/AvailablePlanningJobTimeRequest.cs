/*
 * Carries the inputs for asking when a planned job can run: stage, work center, quantity, and a
 * start date with its mode.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class AvailablePlanningJobTimeRequest
{
  public required long TechnologyStageId { get; set; }
  public required long WorkCenterId { get; set; }
  public required decimal PlannedQuantity { get; set; }
  public required AvailablePlanningJobTimeStartMode StartDateMode  { get; set; }
  public required DateTimeOffset StartDate { get; set; }
}
