/*
 * ToolAction subtype adding no fields, stored in ToolAction's single table.
 */
namespace DORSANEX.ToolManagement.Domain;

using Lanlafen.Orm;

public class ToolMoveAction : ToolAction
{
    public ToolMoveAction(Session session)
        : base(session)
    {
    }
}
