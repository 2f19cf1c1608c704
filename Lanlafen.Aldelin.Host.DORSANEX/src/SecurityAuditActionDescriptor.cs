/*
 * Points security audit at the SecurityAudit settings section and the SecurityAudit REST path
 * segment used by AuditStrategyFactory.
 */
using DORSANEX.Audit.Common.Models;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SecurityAuditActionDescriptor : IAuditDescriptor<SecurityAuditActionModel>
    {
        public string RestPath { get; } = "SecurityAudit";

        public IAuditSettings GetAuditSettings(AuditSettings settings)
            => settings.SecurityAudit;
    }
}
