/*
 * Holds the machine state type for the "Machine state" state. The single field "Machine state"
 * reads the Type property, which is the name GetEventInfoTypePropertyName returns for it.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_machineStateEvent")]
  [EventName("Machine state")]
  public class MachineStateEventInfo : EventInfo
  {
    [Title("title_reasonType")]
    [EventField("Machine state")]
    public MachineStateType Type { get; private set; }

    public override IEnumerable<string> GetFields()
      => new []
      {
        "Machine state"
      };

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Machine state":
          // Returns the enum boxed. The property name Type differs from both the state and field
          // names, so lookups by property must go through the helper.
          return Type;

        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public MachineStateEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, MachineStateType type)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.MachineState, "Machine state", deviceClass,
        number, fireTime, error)
    {
      Type = type;
    }
  }
}
