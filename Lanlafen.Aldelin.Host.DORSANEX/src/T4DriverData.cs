using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Serializable]
  public class T4DriverData
  {
    public T4DriverData(DriverInfo driverInfo)
    {
      // A null driver is rejected at once rather than failing later inside template generation.
      this.driverInfo = driverInfo ?? throw new ArgumentNullException(nameof(driverInfo));
      Model = driverInfo.Model;
      // A driver with no root device gives a null Device, and templates must allow for it.
      Device = driverInfo.Root != null ? new T4DeviceData(driverInfo.Root) : null;
    }

    public T4DriverData()
    {
    }

    private readonly DriverInfo driverInfo;
    /// <summary>
    /// Copied from the driver at construction and settable, so it survives parameterless construction
    /// (as in deserialization).
    /// </summary>
    public string Model { get; set; }
    public T4DeviceData Device { get; set; }
  }
}
