/*
 * Groups the places of a tool magazine into one equipment event. It exposes no named fields, so
 * GetFields is empty and every GetFieldValue call throws: InvalidOperationException when the event
 * has an error, ArgumentOutOfRangeException otherwise.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_magazineEventInfo")]
  [EventName("Magazine")]
  public class MagazineEventInfo : EquipmentsEventInfo
  {
    [Title("title_messages")]
    public MagazinePlaceEventInfo[] Places { get; private set; }

    public override IEnumerable<string> GetFields()
      => Array.Empty<string>();

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
    }

    /// <summary>
    /// Unlike most event constructors here, fireTime comes before deviceClass. The places array is
    /// stored as passed.
    /// </summary>
    public MagazineEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset fireTime,
      DriverDeviceClass deviceClass, int number, string? error, MagazinePlaceEventInfo[] places)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.Magazine, "Magazine", deviceClass, number,
        fireTime, error)
    {
      Places = places;
    }
  }
}
