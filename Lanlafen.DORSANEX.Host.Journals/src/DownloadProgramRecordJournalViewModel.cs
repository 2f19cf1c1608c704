/*
 * Holds one download-program journal row as plain settable properties behind IIdContainer and
 * IDownloadProgramRecordJournalModel; it has no behavior, so whoever builds it supplies every
 * value.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class DownloadProgramRecordJournalViewModel :
  IIdContainer,
  IDownloadProgramRecordJournalModel
{
  public long                  Id                  {get; set;}
  /// <summary>
  /// Starts null until a caller assigns it, since no empty array is set here.
  /// </summary>
  public IdNameModel[]         WorkCenters         {get; set;}
  public Guid                  DriverIdentifier    {get; set;}
  public Guid                  EventIdentifier     {get; set;}
  public DateTimeOffset        TimeStamp           {get; set;}
  public string                ControlProgramName  {get; set;}
  public int                   Channel             {get; set;}
  public string                ProcessingProgramRecord {get; set;}
  public ProgramTextCheckResult  ProgramTextCheckResult  {get; set;}
}
