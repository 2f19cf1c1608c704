/*
 * Describes an active job. The id, production type and both statuses are required at creation, and
 * the control program version ids default to an empty array.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public class ActiveJobContextModel
{
  public required long Id { get; init; }
  public required ProductionType ProductionType { get; init; }
  public required JobStatus Status { get; init; }
  public required SecondaryJobStatus SecondaryStatus { get; init; }
  public long[] ControlProgramVersionIds { get; set; } = [];
}
