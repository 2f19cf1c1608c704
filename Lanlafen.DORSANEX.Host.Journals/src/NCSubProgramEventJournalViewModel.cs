/*
 * Holds one NC sub-program event journal row as settable properties behind IIdContainer and
 * INCSubProgramEventJournalModel: a sub-program name on a channel at one timestamp.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class NCSubProgramEventJournalViewModel :
  IIdContainer,
  INCSubProgramEventJournalModel
{
  public long                Id                     {get; set;}
  /// <summary>
  /// Has no initializer, so it is null until assigned.
  /// </summary>
  public IdNameModel[]       WorkCenters            {get; set;}
  public Guid                DriverIdentifier       {get; set;}
  public Guid                EventIdentifier        {get; set;}
  public string              SubProgram             {get; set;}
  public DateTimeOffset      TimeStamp              {get; set;}
  public int                 Channel                {get; set;}
}
