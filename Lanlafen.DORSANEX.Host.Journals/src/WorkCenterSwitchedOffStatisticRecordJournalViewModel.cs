/*
 * Holds statistics for a switched-off work center as settable properties behind IIdContainer and
 * IWorkCenterSwitchedOffStatisticRecordJournalModel. It holds a part count and three durations,
 * plus a DowntimeEventId.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class WorkCenterSwitchedOffStatisticRecordJournalViewModel :
  IIdContainer,
  IWorkCenterSwitchedOffStatisticRecordJournalModel
{
  public long                Id                     {get; set;}
  public int                 TotalNumberOfMachinedParts {get; set;}
  public TimeSpan            PowerOnPeriod          {get; set;}
  public TimeSpan            AutomaticOperationTime {get; set;}
  public TimeSpan            CuttingTime            {get; set;}
  public long                DowntimeEventId        {get; set;}  
}
