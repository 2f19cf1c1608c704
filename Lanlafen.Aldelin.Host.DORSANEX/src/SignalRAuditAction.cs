using System;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Drops the notification-count polling request from the audit, so the frequent polling does
    /// not flood it.
    /// </summary>
    internal class SignalRAuditAction : IAuditModelAction
    {
        private static readonly string signalRRequest = "/WebNotification/GetWebNotificationCount";

        public bool Apply(AuditActionContext context, AuditActionModel resultModel)
        {
            // The compared path begins with a slash, as request paths from PathString do.
            if (string.Equals(context.Path, signalRRequest, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }
    }
}
