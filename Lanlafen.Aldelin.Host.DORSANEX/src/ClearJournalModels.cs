/*
 * Input and view models for journal-clearing settings. The input holds only the editable values;
 * the view adds the journal type and the runtime clearing status.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalInputModel : IClearJournalInputModel, IIdContainer
{
    public long Id { get; set; }
    public int Days { get; set; }
    public int? MaxRecordCount { get; set; }
    public bool Enabled { get; set; }
}

public class ClearJournalViewModel : IIdContainer, IClearJournalViewModel, IModelWithId
{
    public long Id { get; set; }
    public ClearJournalType Type { get; set; }
    public int Days { get; set; }
    public int? MaxRecordCount { get; set; }
    public bool Enabled { get; set; }
    /// <summary>
    /// InProgress and ClearResult are not stored fields; the repository fills them from the status
    /// service.
    /// </summary>
    public bool InProgress { get; set; }
    public ClearResult ClearResult { get; set; }
}
