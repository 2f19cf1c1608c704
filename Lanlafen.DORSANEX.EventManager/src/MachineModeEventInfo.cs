/*
 * Holds the machine mode for the "Machine mode" state as a non-nullable MachineMode enum, which
 * GetFieldValue returns boxed under the field name "Machine mode".
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_machineModeEvent")]
  [EventName("Machine mode")]
  public class MachineModeEventInfo : EventInfo
  {
    [Title("title_mode")]
    [EventField("Machine mode")]
    public MachineMode Mode { get; private set; }

    public override IEnumerable<string> GetFields()
      => new []
      {
        "Machine mode"
      };

    /// <summary>
    /// Declared as returning object rather than object?, since the mode is a value type and is
    /// never null here. Reads still throw first when the event carries an error.
    /// </summary>
    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Machine mode":
          return Mode;

        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public MachineModeEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, MachineMode mode)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.MachineMode, "Machine mode", deviceClass,
        number, fireTime, error)
    {
      Mode = mode;
    }
  }
}
