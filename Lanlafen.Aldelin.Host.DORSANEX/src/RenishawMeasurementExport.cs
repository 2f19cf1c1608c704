/*
 * One numbered measurement with min, max, actual and result values; the number is an attribute and
 * the four doubles are always-written child elements.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("measurement")]
public class RenishawMeasurementExport
{
    #region XML Properties

    [XmlAttribute("number")]
    public int Number { get; set; }

    [XmlElement("min")]
    public double Min { get; set; }

    [XmlElement("max")]
    public double Max { get; set; }

    [XmlElement("actual")]
    public double Actual { get; set; }

    [XmlElement("result")]
    public double Result { get; set; }

    #endregion
}
