/*
 * Sends user session audit records to the UserSessionRecord path and selects the user-sessions
 * section of the audit settings.
 */
using DORSANEX.Audit.Common.Models;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UserSessionAuditDescriptor : IAuditDescriptor<UserSessionRecordModel>
    {
        public string RestPath => "UserSessionRecord";

        public IAuditSettings GetAuditSettings(AuditSettings settings)
        {
            return settings.UserSessions;
        }
    }
}
