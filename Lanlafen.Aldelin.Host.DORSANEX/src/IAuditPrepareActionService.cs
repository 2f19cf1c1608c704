/*
 * Turns an audit action context into an AuditActionModel. From that model it then derives the user
 * action record and the user session record.
 */
using DORSANEX.Audit.Common.Models;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal interface IAuditPrepareActionService
    {
        AuditActionModel PrepareModel(AuditActionContext context);

        UserActionModel GetUserActionModel(AuditActionModel model);

        UserSessionRecordModel GetUserSessionRecordModel(AuditActionModel model);
    }
}
