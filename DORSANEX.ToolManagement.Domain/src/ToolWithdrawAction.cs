/*
 * Another ToolAction subtype without added fields, kept in the shared table.
 */
namespace DORSANEX.ToolManagement.Domain;

using Lanlafen.Orm;

public class ToolWithdrawAction : ToolAction
{
    public ToolWithdrawAction(Session session)
        : base(session)
    {
    }
}
