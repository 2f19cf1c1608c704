/*
 * Holds one machine statistics event journal row as settable properties behind IIdContainer and
 * IMachineStatisticsEventJournalModel: a part count and three durations reported for a channel at
 * one timestamp.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineStatisticsEventJournalViewModel :
  IIdContainer,
  IMachineStatisticsEventJournalModel
{
  public long                Id                     {get; set;}
  /// <summary>
  /// Has no initializer, so it stays null until a caller assigns it.
  /// </summary>
  public IdNameModel[]       WorkCenters            {get; set;}
  public int                 Channel                {get; set;}
  public int                 TotalNumberOfMachinedParts {get; set;}
  public TimeSpan            PowerOnPeriod          {get; set;}
  public TimeSpan            AutomaticOperationTime {get; set;}
  public TimeSpan            CuttingTime            {get; set;}
  public Guid                DriverIdentifier       {get; set;}
  public Guid                EventIdentifier        {get; set;}
  public DateTimeOffset      TimeStamp              {get; set;}
}
