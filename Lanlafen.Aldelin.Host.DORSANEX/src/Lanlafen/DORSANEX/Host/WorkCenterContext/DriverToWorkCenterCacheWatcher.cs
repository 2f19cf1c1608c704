/*
 * Keeps DriverToWorkCenterCache consistent with Equipment by dropping the cache entries of the
 * driver identifiers that a removal or a driver change affects.
 */
using System;
using Lanlafen.Orm.Model;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public class DriverToWorkCenterCacheWatcher :
  IRemovingWatcher<Equipment>,
  IPropertyChangeWatcher<Equipment>
{
  private readonly DriverToWorkCenterCache driverToWorkCenterCache;

  public DriverToWorkCenterCacheWatcher(DriverToWorkCenterCache driverToWorkCenterCache)
    => this.driverToWorkCenterCache = driverToWorkCenterCache;

  public void OnEntityRemoving(Equipment entity)
  {
    var driverIdentifier = entity.DriverIdentifier;
    driverToWorkCenterCache.Invalidate(driverIdentifier);
  }

  public void OnEntityPropertyChanged(Equipment entity, FieldInfo fieldInfo, object oldValue, object newValue)
  {
    // Only changes to DriverIdentifier affect the cached lists, so every other property change
    // returns early.
    if (fieldInfo.Name != nameof(Equipment.DriverIdentifier)) {
      return;
    }

    // Both the old driver's entry and the new driver's entry are dropped. Moving equipment from
    // driver A to driver B changes both lists. The old value is used only when it is a Guid.
    if (oldValue is Guid oldDriverIdentifier) {
      driverToWorkCenterCache.Invalidate(oldDriverIdentifier);
    }

    var driverIdentifier = entity.DriverIdentifier;
    driverToWorkCenterCache.Invalidate(driverIdentifier);
  }
}
