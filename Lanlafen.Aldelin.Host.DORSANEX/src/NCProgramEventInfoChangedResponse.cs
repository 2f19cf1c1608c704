/*
 * Shape of an NC program event sent to a client: the main program name and status, plus the
 * driver, channel and timing fields shared with the other event responses. StateName is computed
 * on read, not set.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class NCProgramEventInfoChangedResponse {
  public string MainProgram { get; set; }
  public MachineProgramStatus Status { get; set; }
  public Guid DriverIdentifier { get; set; }

  public Guid DriverStateIdentifier { get; set; }
  public string StateName => "Machine mode";

  public DateTimeOffset TimeStamp { get; set; }

  public EventInfoType EventInfoType { get; set; }
  public DriverDeviceClass Class { get; set; }
  public int Number { get; set; }
  public string Error { get; set; }
}
