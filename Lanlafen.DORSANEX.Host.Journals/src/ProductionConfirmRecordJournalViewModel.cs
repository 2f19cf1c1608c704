/*
 * Holds one production confirmation journal row as settable properties behind IIdContainer and
 * IProductionConfirmRecordJournalModel. It holds a part count, cutting time and program name on a
 * channel at one timestamp, together with accepted, unknown and rejected quantities, a release
 * counting type and a normalized duration for one work center.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ProductionConfirmRecordJournalViewModel :
  IIdContainer,
  IProductionConfirmRecordJournalModel
{
  public long                Id                  {get; set;}
  public int                 Channel             {get; set;}
  public DateTimeOffset      TimeStamp           {get; set;}
  public int                 TotalNumberOfMachinedParts {get; set;}
  public TimeSpan            CuttingTime         {get; set;}
  public string              ControlProgramName  {get; set;}
  public decimal             AcceptedQuantity    {get; set;}
  public decimal             UnknownQuantity     {get; set;}
  public decimal             RejectedQuantity    {get; set;}
  public ReleaseCountingType ReleaseCountingType {get; set;}
  public TimeSpan            NormalizedDuration  {get; set;}
  public long                WorkCenterId        {get; set;}
  public string              WorkCenterName      {get; set;}
}
