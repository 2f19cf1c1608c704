/*
 * Writes audit entries for actions on typed objects, with an id, a name and a free-form payload,
 * plus a separate login entry flagged by isAuth.
 */
using DORSANEX.Audit.Entities;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISecurityAuditService
    {
        void Log(ActionType actionType, ObjectType objectType, long objectId, string objectName, object payload);
        void LogLogin(DorsanexUser dorsanexUser, object payload, bool isAuth);
    }
}
