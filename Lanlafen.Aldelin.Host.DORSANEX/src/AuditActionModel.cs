/*
 * Mutable record of one audited request: AuditPrepareActionService seeds it from the request
 * context, each IAuditModelAction may fill or flag it, and it is then mapped to user-action and
 * session records.
 */
using DORSANEX.Audit.Entities;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class AuditActionModel
    {
        public long UserId { get; set; }

        public string ActionArguments { get; set; }

        public int ResultCode { get; set; }

        public string SessionId { get; set; }

        public string RemoteIpAddress { get; set; }

        public string ActionPath { get; set; }

        public DateTimeOffset Date { get; set; }

        public bool IsLogin { get; set; }

        public bool IsLogout { get; set; }

        public bool IsLoginOrLogout { get; set; }

        public ActionType ActionType { get; set; }

        public ObjectType ObjectType { get; set; }
    }
}
