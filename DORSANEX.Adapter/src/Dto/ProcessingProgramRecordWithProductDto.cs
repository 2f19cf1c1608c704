/*
 * Holds one processing program run with its product version: identity and start fields are fixed,
 * while end, status, durations and tags stay settable.
 */
using System;
using DORSANEX.Adapter.Dto.Contracts;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
namespace DORSANEX.Adapter.Dto; 
public class ProcessingProgramRecordWithProductDto :
  IDriverOwner,
  IIdContainer,
  IEndOwner,
  IChannelOwner
{
  public Guid EventId { get; private set; }
  public Guid DriverId { get; private set; }

  public long Id { get; private set; }
  public int Channel { get; private set; }

  public DateTimeOffset StartDate { get; private set; }
  /// <summary>
  /// This and the nullable fields below can stay null, since the class sets no defaults.
  /// </summary>
  public DateTimeOffset? EndDate { get; set; }

  public string MainProgram { get; private set; }

  public MachineProgramStatus? FinalStatus { get; set; }

  public TimeSpan? TotalTime { get; set; }
  public TimeSpan? MachineTime { get; set; }
  public TimeSpan? AssessmentTime { get; set; }

  public string ControlProgramTag { get; set; }
  public string ProductTag { get; set; }
  public string TechnologyTag { get; set; }

  public ProductVersionDto ProductVersion { get; set; }

  /// <summary>
  /// With only this private constructor, outside code cannot use new, and private setters are
  /// writable only inside the class.
  /// </summary>
  private ProcessingProgramRecordWithProductDto() { }
}
