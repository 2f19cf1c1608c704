/*
 * Generic event that wraps a raw contract event for any state name without a typed converter, and
 * exposes its parallel Names and Values arrays by field name. GetFieldValue finds a field's
 * position in Names and reads the value at the same index in Values. It unwraps a StatefullValue
 * and throws a stored Exception. ValuesAreEquals compares two raw events field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_sharedEventInfo")]
  public class SharedEventInfo : EventInfo
  {
    [Title("title_eventInfo")]
    public Lanlafen.DORSANEX.Contracts.EventInfo EventInfo { get; private set; }

    /// <summary>
    /// Names must match in length, order and ordinal text; both being null counts as a match.
    /// Values are then compared position by position with Equals, so the same names in a different
    /// order count as different.
    /// </summary>
    public static bool ValuesAreEquals(Lanlafen.DORSANEX.Contracts.EventInfo e1, Lanlafen.DORSANEX.Contracts.EventInfo e2)
    {
      // check names
      if (e1.Names != e2.Names) {
        if (e1.Names == null || e2.Names == null)
          return false;
        if (e1.Names.Length != e2.Names.Length)
          return false;
        for (int i = 0; i < e1.Names.Length; i++)
          if (!string.Equals(e1.Names[i], e2.Names[i]))
            return false;
      }

      // check values
      if (e1.Names != null) {
        for (int i = 0; i < e1.Names.Length; i++) {
          var v = e1.Values[i];
          var v2 = e2.Values[i];
          if (v != v2) {
            if (v == null || v == null)
              return false;
            if (!v.Equals(v2))
              return false;
          }
        }
      }
      return true;
    }

    public override IEnumerable<string> GetFields()
    {
      return EventInfo.Names?.ToArray() ?? Array.Empty<string>();
    }

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);

      // A name missing from Names returns null rather than throwing, unlike the typed events.
      var index = Array.IndexOf(EventInfo.Names, fieldName);
      if (index > -1) {
        var eventValue = EventInfo.Values[index];
        if (eventValue is StatefullValue statefullValue)
          return statefullValue.GetUnderlyingValue();
        if (eventValue is Exception exception)
          throw exception;
        return eventValue;
      }
      return null;
    }

    public SharedEventInfo(Lanlafen.DORSANEX.Contracts.EventInfo eInfo)
      : base(eInfo.DriverIdentifier, eInfo.DriverStateIdentifier, EventInfoType.Shared, eInfo.StateName, eInfo.Class, eInfo.Number, eInfo.TimeStamp, eInfo.Error)
    {
      EventInfo = eInfo;
    }
  }
}
