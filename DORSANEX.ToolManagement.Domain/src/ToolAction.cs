/*
 * Root of a single-table hierarchy of tool history entries. Each entry records the tool, a
 * timestamp, the from and to locations, the acting user id and an optional reason.
 */
namespace DORSANEX.ToolManagement.Domain;

using DORSANEX.Core.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

[HierarchyRoot(InheritanceSchema = InheritanceSchema.SingleTable)]
public class ToolAction : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Version]
    public int VersionId { get; private set; }

    [Field]
    public Tool Tool { get; set; }

    [Field]
    public DateTimeOffset Timestamp { get; set; }

    [Field]
    public ToolLocation From { get; set; }

    [Field]
    public ToolLocation To { get; set; }

    [Field]
    public long UserId { get; set; }

    [Field]
    public string? Reason { get; set; }

    public ToolAction(Session session)
        : base(session)
    {
    }
}
