/*
 * Server status journal row: status type, start, optional end, and server id and name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IServerStatusRecordJournalModel : IModelWithId
{
    ServerStatusType Type { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    long ServerId { get; set; }
    string ServerName { get; set; }
}
