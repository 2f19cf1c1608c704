/*
 * Init-only record of a program run on one channel of a driver, with every member required. The
 * end date and the matched control program version may be null, alongside an array of suitable
 * version ids.
 */
using System;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public class ProgramRecordContextModel
{
  public required long RecordId { get; init; }
  public required Guid DriverIdentifier { get; init; }
  public required int Channel { get; init; }
  public required DateTimeOffset StartDate { get; init; }
  public required DateTimeOffset? EndDate { get; init; }
  public required string ProgramName { get; init; }
  public required long? ControlProgramVersionId { get; init; }
  public required long[] SuitableControlProgramVersionIds { get; init; }
}
