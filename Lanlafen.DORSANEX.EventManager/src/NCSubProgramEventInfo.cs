/*
 * Typed event for the "NC sub program" state, built by EventConverterManager.ToNCSubProgram and
 * holding a single string field. The literal "Sub program" is repeated in the EventField
 * attribute, GetFields, GetFieldValue and the converter's lookup key.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [EventName("NC sub program")]
  [Title("title_ncSubProgramEvent")]
  public class NCSubProgramEventInfo : EventInfo
  {
    [EventField("Sub program")]
    [Title("title_subProgram")]
    public string SubProgram { get; private set; }

    public override IEnumerable<string> GetFields()
    {
      return new[] {"Sub program"};
    }

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);

      switch (fieldName) {
        case "Sub program":
          return SubProgram;
        default:
          // An unknown name throws here, whereas SharedEventInfo returns null for one.
          throw new ArgumentOutOfRangeException("fieldName", fieldName, "Unknown field");
      }
    }

    public NCSubProgramEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass, 
      int number, DateTimeOffset fireTime, string error, string subProgram)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.NCSubProgram, "NC sub program", deviceClass, 
        number, fireTime, error)
    {
      SubProgram = subProgram;
    }
  }
}
