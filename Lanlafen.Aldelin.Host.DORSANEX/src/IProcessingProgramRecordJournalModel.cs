/*
 * Processing program journal row for a main program on a driver channel: start and optional end,
 * the event statuses seen and an optional final status, total, machine and assessment times,
 * operation and tags, and the matched product, technology and control-program versions.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IProcessingProgramRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid DriverStateIdentifier { get; set; }
    int Channel { get; set; }
    string MainProgram { get; set; }
    IEnumerable<MachineProgramStatus> EventStatuses { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    TimeSpan? TotalTime { get; set; }
    TimeSpan? MachineTime { get; set; }
    MachineProgramStatus? FinalStatus { get; set; }
    TimeSpan? AssessmentTime { get; set; }
    string Operation { get; set; }
    string ControlProgramTag { get; set; }
    string ProductTag { get; set; }
    string TechnologyTag { get; set; }
    VersionTextModel? ProductVersion { get; set; }
    VersionTextModel? TechnologyVersion { get; set; }
    ControlProgramVersionTextModel? ControlProgramVersion { get; set; }
    /// <summary>
    /// Candidate control program versions; the list is nullable, so consumers must handle its
    /// absence.
    /// </summary>
    IEnumerable<ControlProgramVersionTextModel>? SuitableVersionOfControlProgram { get; set; }
}
