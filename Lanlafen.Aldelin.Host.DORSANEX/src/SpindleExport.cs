/*
 * Adds optional load, speed and speed-override statistics to the base device's number and name
 * attributes; each null statistic writes a nil element.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("spindle")]
public class SpindleExport : DeviceExport
{
    #region XML Properties

    [XmlElement("load", IsNullable = true)]
    public MinMaxAverageExport? Load { get; set; }

    [XmlElement("speed", IsNullable = true)]
    public MinMaxAverageExport? Speed { get; set; }

    [XmlElement("speedOverride", IsNullable = true)]
    public MinMaxAverageExport? SpeedOverride { get; set; }

    #endregion
}
