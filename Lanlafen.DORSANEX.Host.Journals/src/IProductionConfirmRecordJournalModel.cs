/*
 * Describes a production confirmation journal row: machined part count, cutting time and program
 * name, decimal accepted, unknown and rejected quantities, a release counting type, normalized
 * duration, channel, timestamp, and one work center given as id and name.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IProductionConfirmRecordJournalModel: IModelWithId
{
    int Channel { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    int TotalNumberOfMachinedParts { get; set; }
    TimeSpan CuttingTime { get; set; }
    string ControlProgramName { get; set; }
    decimal AcceptedQuantity { get; set; }
    decimal UnknownQuantity { get; set; }
    decimal RejectedQuantity { get; set; }
    ReleaseCountingType ReleaseCountingType { get; set; }
    TimeSpan NormalizedDuration { get; set; }
    long WorkCenterId { get; set; }
    string WorkCenterName { get; set; }
}
