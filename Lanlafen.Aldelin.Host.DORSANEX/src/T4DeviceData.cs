/*
 * Serializable snapshot of a driver device tree. The constructor copies the class, name and
 * attributes from a DriverDevice, takes the number from EquipmentNumberConverter and converts each
 * child recursively.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Serializable]
  public class T4DeviceData
  {
    public T4DeviceData(DriverDevice device)
    {
      this.device = device;
      Class = device.Class;
      Name = device.Name;
      Number = EquipmentNumberConverter.GetEquipmentNumber(device.Identifier);
      // Null children yield an empty array, so Children can be walked without null checks.
      Children = this.device?.Children?.Select(x => new T4DeviceData(x)).ToArray() ?? Array.Empty<T4DeviceData>();
      Attributes = this.device?.Attributes ?? Array.Empty<Lanlafen.DORSANEX.Contracts.DeviceAttribute>();
    }

    /// <summary>
    /// Leaves Children and Attributes null until they are set, as during deserialization.
    /// </summary>
    public T4DeviceData()
    {
    }
    private readonly DriverDevice device;
    public DriverDeviceClass Class { get; set; }

    public string Name { get; set; }

    public int Number { get; set; }

    public T4DeviceData[] Children { get; set; }

    public Lanlafen.DORSANEX.Contracts.DeviceAttribute[] Attributes { get; set; }

    /// <summary>
    /// Returns the value of the first attribute whose name matches under a current-culture,
    /// case-insensitive comparison, or null when none matches.
    /// </summary>
    public object GetAttributeValue(string name) => Attributes.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.CurrentCultureIgnoreCase))?.Value;
  }
}
