/*
 * Describes a server status journal row: a status type running from StartDate to a nullable
 * EndDate, for one server given by id and name.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IServerStatusRecordJournalModel: IModelWithId
{
    ServerStatusType Type { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    long ServerId { get; set; }
    string ServerName { get; set; }
}
