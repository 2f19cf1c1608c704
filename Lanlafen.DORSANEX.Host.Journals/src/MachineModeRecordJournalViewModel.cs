/*
 * Holds one machine-mode record journal row as settable properties behind IIdContainer and
 * IMachineModeRecordJournalModel. Unlike the event row, it spans StartDate to an optional EndDate.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineModeRecordJournalViewModel :
  IIdContainer,
  IMachineModeRecordJournalModel
{
  public long                  Id                   {get; set;}
  public IdNameModel[]         WorkCenters          {get; set;}
  public MachineMode           Mode                 {get; set;}
  public Guid                  DriverIdentifier     {get; set;}
  public Guid                  DriverStateIdentifier {get; set;}
  public DateTimeOffset        StartDate            {get; set;}
  /// <summary>
  /// Nullable, so a row may carry no end.
  /// </summary>
  public DateTimeOffset?       EndDate              {get; set;}
  public int                   Channel              {get; set;}
}
