/*
 * Describes the widest journal row here: a main program run from StartDate to a nullable EndDate.
 * It adds nullable total, machine and assessment times, a nullable final status, operation and tag
 * strings, nullable product, technology and control program versions, and a list of suitable
 * control program versions.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IProcessingProgramRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid DriverStateIdentifier { get; set; }
    int Channel { get; set; }
    string MainProgram { get; set; }
    /// <summary>
    /// Holds many statuses while FinalStatus holds at most one; nothing in this interface links the
    /// two.
    /// </summary>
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
    IEnumerable<ControlProgramVersionTextModel> SuitableVersionOfControlProgram { get; set; }
}
