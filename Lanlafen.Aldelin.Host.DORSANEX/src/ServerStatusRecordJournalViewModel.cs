/*
 * Journal row for one server status period, holding its status type and start, plus the server's
 * id and name.
 */
using DORSANEX.Core.Contracts;
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ServerStatusRecordJournalViewModel : IIdContainer, IServerStatusRecordJournalModel
    {
        public long Id { get; set; }
        public ServerStatusType Type { get; set; }
        public DateTimeOffset StartDate { get; set; }
        /// <summary>
        /// Nullable, so a period can be stored without an end.
        /// </summary>
        public DateTimeOffset? EndDate { get; set; }
        public long ServerId { get; set; }
        public string ServerName { get; set; }
    }
}
