/*
 * Records user actions, user session records and security audit records.
 */
using DORSANEX.Audit.Common.Models;

namespace Lanlafen.Aldelin.Host.Security;

public interface IAuditService
{
    void RegisterUserAction(UserActionModel model);

    void RegisterUserSessionRecord(UserSessionRecordModel model);

    void RegisterSecurityAuditRecord(SecurityAuditActionModel model);
}
