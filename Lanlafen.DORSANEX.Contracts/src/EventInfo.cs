/*
 * Carries one driver event: the driver and state identifiers, the state name, arrays of names and
 * values, error text, device class, number and timestamp.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts
{
  public class EventInfo
  {
    #region Properties

    public Guid DriverIdentifier { get; set; }

    public Guid DriverStateIdentifier { get; set; }

    public string StateName { get; set; }

    public string[] Names { get; set; }

    public object[] Values { get; set; }

    public string Error { get; set; }

    public DriverDeviceClass Class { get; set; }

    public int Number { get; set; }

    public DateTimeOffset TimeStamp { get; set; }

    #endregion
  }
}
