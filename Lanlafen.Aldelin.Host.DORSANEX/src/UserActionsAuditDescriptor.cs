/*
 * Sends user action audit records to the UserAction path and selects the user-actions section of
 * the audit settings.
 */
using DORSANEX.Audit.Common.Models;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class UserActionsAuditDescriptor : IAuditDescriptor<UserActionModel>
    {
        public string RestPath => "UserAction";

        public IAuditSettings GetAuditSettings(AuditSettings settings)
        {
            return settings.UserActions;
        }
    }
}
