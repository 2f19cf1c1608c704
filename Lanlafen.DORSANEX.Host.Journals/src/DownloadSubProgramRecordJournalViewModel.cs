/*
 * Holds one sub-program download journal row as plain settable properties behind IIdContainer and
 * IDownloadSubProgramRecordJournalModel, with no behavior.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class DownloadSubProgramRecordJournalViewModel :
  IIdContainer,
  IDownloadSubProgramRecordJournalModel
{
  public long                Id                     {get; set;}
  /// <summary>
  /// Null until assigned, as no initializer gives it an empty array.
  /// </summary>
  public IdNameModel[]       WorkCenters            {get; set;}
  public Guid                DriverIdentifier       {get; set;}
  public Guid                EventIdentifier        {get; set;}
  public DateTimeOffset      TimeStamp              {get; set;}
  public string              SubProgramName         {get; set;}
  public int                 Channel                {get; set;}
}
