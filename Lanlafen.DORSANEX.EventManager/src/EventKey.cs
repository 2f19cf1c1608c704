/*
 * Value key identifying an event source by owner id, state name, device class and device number.
 * Equality and hashing are built from exactly those four fields, so the key can be used in
 * dictionaries and sets.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager
{
  public struct EventKey
  {
    public long OwnerId;

    /// <summary>
    /// Compared with ordinal string.Equals, so names that differ only in case make different keys,
    /// and two null names are equal.
    /// </summary>
    public string StateName;

    public DriverDeviceClass DeviceClass;

    public int DeviceNumber;

    public override int GetHashCode()
      => HashCode.Combine(OwnerId, StateName, DeviceClass, DeviceNumber);

    public override bool Equals(object? obj)
    {
      if (obj is EventKey key)
        return this == key;
      return false;
    }

    public override string ToString() => $"{OwnerId}#{StateName} {DeviceClass}:{DeviceNumber}";

    public static bool operator ==(EventKey k1, EventKey k2)
      => k1.OwnerId == k2.OwnerId
        && k1.DeviceClass == k2.DeviceClass
        && k1.DeviceNumber == k2.DeviceNumber
        && string.Equals(k1.StateName, k2.StateName);

    public static bool operator !=(EventKey k1, EventKey k2)
      => k1.OwnerId != k2.OwnerId
        || k1.DeviceClass != k2.DeviceClass
        || k1.DeviceNumber != k2.DeviceNumber
        || !string.Equals(k1.StateName, k2.StateName);
  }
}
