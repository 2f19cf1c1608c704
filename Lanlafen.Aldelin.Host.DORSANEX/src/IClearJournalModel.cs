/*
 * Settings for one journal clearing: its type, days, an optional maximum record count, enabled and
 * in-progress flags, and a ClearResult.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalModel : IModelWithId
{
    ClearJournalType Type { get; set; }
    int Days { get; set; }
    int? MaxRecordCount { get; set; }
    bool Enabled { get; set; }
    bool InProgress { get; set; }
    ClearResult ClearResult { get; set; }
}
