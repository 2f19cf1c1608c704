using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// One settings row per journal type; the unique index on Type rejects a second row for the same
/// type.
/// </summary>
[HierarchyRoot]
[Index(nameof(Type), Unique = true)]
public class ClearJournalEntity : DORSANEXDomainObject
{
    /// <summary>
    /// Type of data journal to clear
    /// </summary>
    [Field]
    public ClearJournalType Type { get; set; }

    /// <summary>
    /// Amount of days to store journal records
    /// </summary>
    [Field]
    public int Days { get; set; }

    /// <summary>
    /// Maximum records to store
    /// </summary>
    [Field]
    public int? MaxRecordCount { get; set; }

    /// <summary>
    /// Is the clearing turned on
    /// </summary>
    [Field]
    public bool Enabled { get; internal set; }

    /// <summary>
    /// Parameterless constructor; the factory creates rows this way and fills them afterwards.
    /// </summary>
    public ClearJournalEntity()
    {
    }
}
