/*
 * Display shape of one clearing setting: its stored fields together with a running flag and the
 * last clearing result.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalViewModel: IModelWithId
{
    public ClearJournalType Type { get; set; }

    public int Days { get; set; }

    public int? MaxRecordCount { get; set; }

    public bool Enabled { get; set; }

    public bool InProgress { get; set; }

    public ClearResult ClearResult { get; set; }
}
