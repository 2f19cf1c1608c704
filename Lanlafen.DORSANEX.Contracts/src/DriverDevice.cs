/*
 * Models one node of a driver's device tree, with its attributes and child devices.
 */
using System;
using System.Linq;

namespace Lanlafen.DORSANEX.Contracts
{
  public class DriverDevice
  {
    #region Properties

    public int Identifier { get; set; }

    public string Name { get; set; }

    public DriverDeviceClass Class { get; set; }

    public DeviceAttribute[] Attributes { get; set; }

    public DriverDevice[] Children { get; set; }

    #endregion

    #region Methods

    public T Attribute<T>(string name)
    {
      // Takes the first attribute whose name matches exactly and converts its value; with no match
      // null is converted, giving null for reference types and an exception for value types.
      return (T)Convert.ChangeType(Attributes.FirstOrDefault(x => x.Name == name)?.Value, typeof(T));
    }

    #endregion
  }
}
