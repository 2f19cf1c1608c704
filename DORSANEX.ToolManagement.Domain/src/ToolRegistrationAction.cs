/*
 * ToolAction subtype with no extra fields, sharing ToolAction's single table.
 */
namespace DORSANEX.ToolManagement.Domain;

using Lanlafen.Orm;

public class ToolRegistrationAction : ToolAction
{
    public ToolRegistrationAction(Session session)
        : base(session)
    {
    }
}
