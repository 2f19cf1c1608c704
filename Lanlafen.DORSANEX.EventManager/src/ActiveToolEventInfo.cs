/*
 * Carries the tool number and tool identifier reported for an ActiveTool state, on top of the
 * equipment-aware base. Fields are read by name through GetFieldValue, which first refuses any
 * read while the event holds an error.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_activeToolEventInfo")]
  [EventName("ActiveTool")]
  public class ActiveToolEventInfo : EquipmentsEventInfo
  {
    [EventField("TNum")]
    public int TNum { get; private set; }

    [EventField("Ident")]
    public string Ident { get; private set; }

    /// <summary>
    /// The field names equal the property names here, so GetEventInfoTypePropertyName maps "TNum"
    /// to "TNum" and "Ident" to "Ident".
    /// </summary>
    public override IEnumerable<string> GetFields()
      => new []
      {
        nameof(TNum),
        nameof(Ident)
      };

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case nameof(TNum):
          return TNum;
        case nameof(Ident):
          return Ident;
        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public ActiveToolEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, int tNum, string? ident)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.ActiveTool, "ActiveTool", deviceClass,
        number, fireTime, error)
    {
      TNum = tNum;
      // The null-forgiving operator only silences the nullable warning; a null ident is stored as
      // null.
      Ident = ident!;
    }
  }
}
