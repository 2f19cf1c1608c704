/*
 * Shape of a machine message sent to a client. EventStartTime and EventEndTime are read-only views
 * of StartDate and EndDate, so setting the dates sets both pairs.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MessageEventInfoChangedResponse {
  public MachineMessageType Type { get; set; }
  public string TypeText { get; set; }
  public string Code { get; set; }
  public string Category { get; set; }
  public string Text { get; set; }
  public DriverDeviceClass Class { get; set; }
  public long Id { get; set; }
  public Guid DriverIdentifier { get; set; }

  public DateTimeOffset TimeStamp { get; set; }
  // Мне это кажется некорректным, но фронтендерам нужны какие то даты начала и конца,
  // вместо даты происходящего события
  public DateTimeOffset EventStartTime => StartDate;
  /// <summary>
  /// Follows EndDate, so an unset EndDate gives a null EventEndTime.
  /// </summary>
  public DateTimeOffset? EventEndTime => EndDate;
  public Guid DriverStateIdentifier { get; set; }
  public int Number { get; set; }
  public DateTimeOffset StartDate { get; set; }
  public DateTimeOffset? EndDate { get; set; }
}
