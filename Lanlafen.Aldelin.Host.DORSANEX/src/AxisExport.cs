/*
 * Maps an axis device to an XML "axis" element with an optional, nullable load statistic.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("axis")]
  public class AxisExport: DeviceExport
  {
    [XmlElement("load", IsNullable = true)]
    public MinMaxAverageExport Load { get; set; }
  }
}
