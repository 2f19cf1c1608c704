/*
 * Editable fields of a journal-clearing setting: its age in days, its record limit and its enabled
 * flag.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalInputModel : IIdContainer
{
    public int Days { get; set; }

    public int? MaxRecordCount { get; set; }

    bool Enabled { get; set; }
}
