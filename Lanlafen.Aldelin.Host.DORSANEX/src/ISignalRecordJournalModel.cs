/*
 * Signal journal row: work centers, driver id, date, signal name and description.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ISignalRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    DateTimeOffset Date { get; set; }
    string Name { get; set; }
    string Description { get; set; }
}
