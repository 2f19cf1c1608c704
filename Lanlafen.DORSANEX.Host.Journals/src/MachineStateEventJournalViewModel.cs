/*
 * Holds one machine-state event journal row as settable properties behind IIdContainer and
 * IMachineStateEventJournalModel: a state type at one timestamp, tied to a driver, an event id and
 * a channel.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStateEventJournalViewModel :
  IIdContainer,
  IMachineStateEventJournalModel
{
  public long                  Id                 {get; set;}
  public IdNameModel[]         WorkCenters        {get; set;}
  public MachineStateType      Type               {get; set;}
  public int                   Channel            {get; set;}
  public DateTimeOffset        TimeStamp          {get; set;}
  public Guid                  DriverIdentifier   {get; set;}
  public Guid                  EventIdentifier    {get; set;}
}
