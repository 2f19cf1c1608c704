/*
 * Holds one machine-mode event journal row as settable properties behind IIdContainer and
 * IMachineModeEventJournalModel: a mode stamped with one TimeStamp and tied to a driver, a driver
 * state and a channel.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineModeEventJournalViewModel :
  IIdContainer,
  IMachineModeEventJournalModel
{
  public long                  Id                   {get; set;}
  public IdNameModel[]         WorkCenters          {get; set;}
  public MachineMode           Mode                 {get; set;}
  public Guid                  DriverIdentifier     {get; set;}
  public Guid                  DriverStateIdentifier {get; set;}
  public DateTimeOffset        TimeStamp            {get; set;}
  public int                   Channel              {get; set;}
}
