/*
 * Holds the main NC program name and its run status for the "NC program" state. Reads by "Main
 * program" or "Status" return those values, after the usual refusal when the event carries an
 * error.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_ncProgramEvent")]
  [EventName("NC program")]
  public class NCProgramEventInfo : EventInfo
  {
    [Title("title_mainProgram")]
    [EventField("Main program")]
    public string MainProgram { get; private set; }

    [Title("title_status")]
    [EventField("Status")]
    public MachineProgramStatus Status { get; private set; }

    public override IEnumerable<string> GetFields()
      => new []
      {
        "Main program",
        "Status"
      };

    /// <summary>
    /// Status is an enum and comes back boxed. MainProgram may come back null because the
    /// constructor accepts a null name.
    /// </summary>
    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Main program":
          return MainProgram;

        case "Status":
          return Status;

        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public NCProgramEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, string? mainProgram, MachineProgramStatus status)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.NCProgram, "NC program",
        deviceClass, number, fireTime, error)
    {
      // The null-forgiving operator does not replace null; it only suppresses the nullable
      // warning.
      MainProgram = mainProgram!;
      Status = status;
    }
  }
}
