/*
 * Holds one downtime journal row as plain settable properties behind IIdContainer and
 * IDowntimeJournalModel. Unlike most sibling journal rows, it names a single work center by id and
 * name rather than through an array.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class DowntimeJournalViewModel :
  IIdContainer,
  IDowntimeJournalModel
{
  public long                  Id               {get; set;}
  public int                   VersionId        {get; set;}
  public DateTimeOffset        StartDate        {get; set;}
  /// <summary>
  /// Nullable, so a row can carry a start with no end.
  /// </summary>
  public DateTimeOffset?       EndDate          {get; set;}
  public DowntimeStatus        Status           {get; set;}
  public string                Comment          {get; set;}
  public string                User             {get; set;}
  public long                  WorkCenterId     {get; set;}
  public string                WorkCenterName   {get; set;}
  public long                  DowntimeReasonId {get; set;}
  public string                                              DowntimeReasonName {get; set;}
}
