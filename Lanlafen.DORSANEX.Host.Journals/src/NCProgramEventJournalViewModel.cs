/*
 * Holds one NC program event journal row as settable properties behind IIdContainer and
 * INCProgramEventJournalModel: the main program's status on a channel at one timestamp, tied to a
 * driver and an event id.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class NCProgramEventJournalViewModel :
  IIdContainer,
  INCProgramEventJournalModel
{
  public long                Id                   {get; set;}
  public IdNameModel[]       WorkCenters          {get; set;}
  public int                 Channel              {get; set;}
  public string              MainProgram          {get; set;}
  public MachineProgramStatus  Status             {get; set;}
  public Guid                DriverIdentifier     {get; set;}
  public Guid                EventIdentifier      {get; set;}
  public DateTimeOffset      TimeStamp            {get; set;}
}
