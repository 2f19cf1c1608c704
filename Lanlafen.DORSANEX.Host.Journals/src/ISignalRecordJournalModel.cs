/*
 * Describes a signal journal row: a name and description dated by Date, with work centers and a
 * driver identifier.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface ISignalRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    DateTimeOffset Date { get; set; }
    string Name { get; set; }
    string Description { get; set; }
}
