/*
 * Holds one machine message journal row as settable properties behind IIdContainer and
 * IMessageEventJournalModel. It describes a message raised through a driver between TimeStamp and
 * an optional EndTimeStamp.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MessageEventJournalViewModel :
  IIdContainer,
  IMessageEventJournalModel
{
  public long             Id                  {get; set;}
  public IdNameModel[]    WorkCenters         {get; set;}
  /// <summary>
  /// Type (MachineMessageType) and MessageType (MessageType) are two separate fields of different
  /// enum types, so each must be set on its own.
  /// </summary>
  public MachineMessageType Type              {get; set;}
  public MessageType      MessageType         {get; set;}
  public string           Code                {get; set;}
  public string           Text                {get; set;}
  public string           Category            {get; set;}
  public DriverDeviceClass Class              {get; set;}
  public int              Number              {get; set;}
  public Guid             DriverIdentifier    {get; set;}
  public Guid             DriverStateIdentifier {get; set;}
  public DateTimeOffset   TimeStamp           {get; set;}
  public DateTimeOffset?  EndTimeStamp        {get; set;}
}
