/*
 * Holds a TimeSpan as its text form for XML, and converting back parses that text, so "01:30:00"
 * gives 5,400,000 TotalMilliseconds; a null wrapper converts to TimeSpan.Zero.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

public class XmlTimeSpan : IXmlSerializable
{
    private string timeSpan;

    public static implicit operator XmlTimeSpan(TimeSpan value) => new() {timeSpan = value.ToString()};
    public static implicit operator TimeSpan(XmlTimeSpan value) => value == null ? TimeSpan.Zero : TimeSpan.Parse(value.timeSpan);

    public double TotalMilliseconds => ((TimeSpan)this).TotalMilliseconds;

    public XmlSchema GetSchema() => null;

    /// <summary>
    /// Element nodes are read as element content, while any other node type, such as an attribute,
    /// takes the current node's Value.
    /// </summary>
    public void ReadXml(XmlReader reader) => timeSpan = reader.NodeType == XmlNodeType.Element ? reader.ReadElementContentAsString() : reader.Value;

    public void WriteXml(XmlWriter writer) => writer.WriteString(timeSpan.ToString());
}
