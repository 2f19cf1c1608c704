/*
 * Shape of a machine state event sent to a client. StateName is a fixed label computed on every
 * read, so it cannot be set by the sender.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateEventInfoChangedResponse {
  public MachineStateType Type { get; set; }
  public Guid DriverIdentifier { get; set; }

  public Guid DriverStateIdentifier { get; set; }
  public string StateName => "Machine state";

  public DateTimeOffset TimeStamp { get; set; }

  public EventInfoType EventInfoType { get; set; }
  public DriverDeviceClass Class { get; set; }
  public int Number { get; set; }
  public string Error { get; set; }
}
