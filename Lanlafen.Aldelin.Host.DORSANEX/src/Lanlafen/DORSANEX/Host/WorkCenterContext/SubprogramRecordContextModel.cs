/*
 * Init-only record of a subprogram run on one channel of a driver, with every member required. The
 * end date and the subprogram id may be null.
 */
using System;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public class SubprogramRecordContextModel
{
  public required long RecordId { get; init; }
  public required Guid DriverIdentifier { get; init; }
  public required int Channel { get; init; }
  public required string SubProgramName { get; init; }
  public required DateTimeOffset StartDate { get; init; }
  public required DateTimeOffset? EndDate { get; init; }
  public required long? SubprogramId { get; init; }
}
