/*
 * Holds one server status journal row as settable properties behind IIdContainer and
 * IServerStatusRecordJournalModel: a status type for one server from StartDate to an optional
 * EndDate.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ServerStatusRecordJournalViewModel :
  IIdContainer,
  IServerStatusRecordJournalModel
{
  public long                  Id               {get; set;}
  public ServerStatusType      Type             {get; set;}
  public DateTimeOffset        StartDate        {get; set;}
  public DateTimeOffset?       EndDate          {get; set;}
  public long                  ServerId         {get; set;}
  public string                ServerName       {get; set;}
}
