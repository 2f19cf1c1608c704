/*
 * Holds one sub-program record journal row as settable properties behind IIdContainer and
 * ISubProgramRecordJournalModel. Unlike the sub-program event row, it spans StartDate to an
 * optional EndDate instead of a single timestamp.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class SubProgramRecordJournalViewModel :
  IIdContainer,
  ISubProgramRecordJournalModel
{
  public long                  Id               {get; set;}
  public IdNameModel[]         WorkCenters      {get; set;}
  public Guid                  DriverIdentifier {get; set;}
  public Guid                  EventIdentifier  {get; set;}
  public string                SubProgram       {get; set;}
  public DateTimeOffset        StartDate        {get; set;}
  public DateTimeOffset?       EndDate          {get; set;}
  public int                   Channel          {get; set;}
}
