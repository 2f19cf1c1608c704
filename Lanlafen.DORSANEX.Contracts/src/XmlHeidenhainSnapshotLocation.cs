using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// One device location read by the Heidenhain snapshots.
  /// </summary>
  [XmlType("snapshotLocation")]
  public class XmlHeidenhainSnapshotLocation
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("deviceClass")]
    public DriverDeviceClass DeviceClass { get; set; }

    [XmlAttribute("number")]
    public int Number { get; set; }

    [XmlAttribute("value")]
    public string Value { get; set; }
  }
}
