/*
 * Holds one processing-program journal row: a main program run on a channel from StartDate to an
 * optional EndDate, with optional times, final status, matched versions and candidate
 * control-program versions. Most members that describe the run's outcome are nullable, so a row
 * can exist before they are known.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ProcessingProgramRecordJournalViewModel :
  IIdContainer,
  IProcessingProgramRecordJournalModel
{
  public long Id { get; set; }
  public IdNameModel[] WorkCenters { get; set; }
  public Guid DriverIdentifier { get; set; }
  public Guid DriverStateIdentifier { get; set; }
  public int Channel { get; set; }
  public string MainProgram { get; set; }
  public DateTimeOffset StartDate { get; set; }
  public DateTimeOffset? EndDate { get; set; }
  public TimeSpan? TotalTime { get; set; }
  public TimeSpan? MachineTime { get; set; }
  public MachineProgramStatus? FinalStatus { get; set; }
  public ControlProgramVersionTextModel? ControlProgramVersion { get; set; }
  public VersionTextModel? ProductVersion { get; set; }
  public VersionTextModel? TechnologyVersion { get; set; }
  public TimeSpan? AssessmentTime { get; set; }
  public string Operation { get; set; }
  public string ControlProgramTag { get; set; }
  public string ProductTag { get; set; }
  public string TechnologyTag { get; set; }
  public IEnumerable<ControlProgramVersionTextModel>? SuitableVersionOfControlProgram {get;set;}
  /// <summary>
  /// Starts as an empty array, so enumerating it without assigning yields nothing instead of
  /// throwing.
  /// </summary>
  public IEnumerable<MachineProgramStatus> EventStatuses { get; set; } = Array.Empty<MachineProgramStatus>();
}

/// <summary>
/// A readonly record struct, so two values are equal when every member is equal, and
/// VersionTextModel? is a Nullable&lt;T&gt; rather than a null reference.
/// </summary>
public readonly record struct VersionTextModel(int VersionNumber, string Name);
/// <summary>
/// Same value semantics as VersionTextModel, plus the file name; its default has FileName and Name
/// null and VersionNumber 0.
/// </summary>
public readonly record struct ControlProgramVersionTextModel(string FileName, int VersionNumber, string Name);
