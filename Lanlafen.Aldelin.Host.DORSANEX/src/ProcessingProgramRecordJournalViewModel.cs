/*
 * Carries one processing program journal row: the properties the processing mapper fills, plus a
 * WorkCenters list that this mapper does not assign.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramRecordJournalViewModel : IIdContainer, IProcessingProgramRecordJournalModel
{
    public long Id { get; set; }
    
    /// <summary>
    /// Declared non-null with null! but stays null until something outside the shown mapper assigns
    /// it.
    /// </summary>
    public IdNameModel[] WorkCenters { get; set; } = null!;

    public Guid DriverIdentifier { get; set; }
    
    public Guid DriverStateIdentifier { get; set; }
    
    /// <summary>
    /// The mapper fills this from the entity's Number.
    /// </summary>
    public int Channel { get; set; }
    
    public string? MainProgram { get; set; }

    public DateTimeOffset StartDate { get; set; }
    
    public DateTimeOffset? EndDate { get; set; }
    
    public TimeSpan? TotalTime { get; set; }
    
    public TimeSpan? MachineTime { get; set; }
    
    public MachineProgramStatus? FinalStatus { get; set; }

    public ControlProgramVersionTextModel? ControlProgramVersion { get; set; }
    
    public VersionTextModel? ProductVersion { get; set; }
    
    public VersionTextModel? TechnologyVersion { get; set; }

    public TimeSpan? AssessmentTime { get; set; }

    public string Operation { get; set; } = null!;

    public string? ControlProgramTag { get; set; }
    
    public string? ProductTag { get; set; }
    
    public string? TechnologyTag { get; set; }

    public IEnumerable<ControlProgramVersionTextModel>? SuitableVersionOfControlProgram { get; set; }

    /// <summary>
    /// Starts as an empty array, so a model built without the mapper still enumerates to nothing
    /// instead of throwing.
    /// </summary>
    public IEnumerable<MachineProgramStatus> EventStatuses { get; set; } = Array.Empty<MachineProgramStatus>();
}
