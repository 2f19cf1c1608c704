/*
 * Summarizes a measured quantity as minimum, maximum and average, reused for channel feed rates
 * and spindle load and speed.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("minMaxAverage")]
public class MinMaxAverageExport
{
    #region XML Properties

    [XmlElement("min")]
    public double Min { get; set; }

    [XmlElement("max")]
    public double Max { get; set; }

    [XmlElement("average")]
    public double Average { get; set; }

    #endregion
}
