/*
 * Machine state record journal row; it covers an interval from StartDate to an optional EndDate
 * rather than a single timestamp.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IMachineStateRecordJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    MachineStateType Type { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    int Channel { get; set; }
}
