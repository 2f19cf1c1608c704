/*
 * Abstract base for ordered parameters of a ToolIdGeneratorBaseRule. The unique index on Owner and
 * Order lets each Order value appear once per owning rule.
 */
namespace DORSANEX.ToolManagement.Domain;

using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

[Index("Owner", "Order", Unique = true)]
public abstract class ToolIdGeneratorBaseParameter : Entity, IIdContainer
{
    [Field, Key]
    public long Id { get; private set; }

    [Field, Version]
    public int VersionId { get; private set; }

    [Field]
    public ToolIdGeneratorBaseRule Owner { get; set; }

    [Field]
    public int Order { get; set; }

    protected ToolIdGeneratorBaseParameter(Session session)
        : base(session)
    {
    }
}
