using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Core.Cleaning;

/// <summary>
/// The unique index on EntityName allows at most one cleanup setting per data type.
/// </summary>
[HierarchyRoot]
[Index(nameof(EntityName), Unique = true)]
public class ClearSetting : Entity, IIdContainer
{
    [Key]
    [Field]
    public long Id { get; private set; }

    /// <summary>
    /// Entity name.
    /// </summary>
    [Field]
    public string EntityName { get; set; }

    /// <summary>
    /// Days.
    /// </summary>
    [Field]
    public int Days { get; set; }

    /// <summary>
    /// Max record count.
    /// </summary>
    [Field]
    public int? MaxRecordCount { get; set; }

    /// <summary>
    /// Is enabled.
    /// </summary>
    [Field]
    public bool Enabled { get; set; }

    public ClearSetting(Session session) : base(session)
    {
    }
}
