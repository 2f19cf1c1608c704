/*
 * Carries one control-program event for a journal view as a flat set of settable properties with
 * no logic of its own. It implements IIdContainer and IControlProgramEventRecordJournalModel, so
 * code written against those contracts can read it.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ControlProgramEventRecordJournalViewModel :
  IIdContainer,
  IControlProgramEventRecordJournalModel
{
  public long                    Id                     {get; set;}
  public IdNameModel[]           WorkCenters            {get; set;}
  /// <summary>
  /// ControlProgramVersionTextModel is a struct, so when this property is never assigned it holds
  /// the default: FileName and Name are null and VersionNumber is 0.
  /// </summary>
  public ControlProgramVersionTextModel  ControlProgramVersion  {get; set;}
  public string                  JobDocumentLink        {get; set;}
  public ControlProgramSource    ControlProgramSource   {get; set;}
  public int                     Channel                {get; set;}
  public Guid                    DriverIdentifier       {get; set;}
  public DateTimeOffset          TimeStamp              {get; set;}
  public DateTimeOffset?         FileModificationDate   {get; set;}
  public bool                    IsAccepted             {get; set;}
  public string                  User                   {get; set;}
  public ControlProgramEventRecordStatus Status         {get; set;}
  public bool                    IsActivated            {get; set;}
  public string                  Message                {get; set;}
}
