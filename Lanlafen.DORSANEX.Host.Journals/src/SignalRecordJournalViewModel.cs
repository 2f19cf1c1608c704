/*
 * Holds one signal journal row as settable properties behind IIdContainer and
 * ISignalRecordJournalModel: a named, described signal from a driver at one date.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class SignalRecordJournalViewModel :
  IIdContainer,
  ISignalRecordJournalModel
{
  public long            Id                {get; set;}
  public IdNameModel[]   WorkCenters       {get; set;}
  public Guid            DriverIdentifier  {get; set;}
  public DateTimeOffset  Date              {get; set;}
  public string          Name              {get; set;}
  public string          Description       {get; set;}
}
