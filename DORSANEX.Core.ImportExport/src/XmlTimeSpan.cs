/*
 * Carries a TimeSpan through XML serialization as its default string form, which is read back with
 * TimeSpan.Parse. A null wrapper converts to TimeSpan.Zero, and reading takes element content or
 * the node value.
 */
#nullable disable
namespace DORSANEX.Core.ImportExport;

using System;
using System.Xml;
using System.Xml.Serialization;

public class XmlTimeSpan : IXmlSerializable
{
    private string timeSpan;

    public static implicit operator XmlTimeSpan(TimeSpan value) => new XmlTimeSpan { timeSpan = value.ToString() };

    public static implicit operator TimeSpan(XmlTimeSpan value) => value == null ? TimeSpan.Zero : TimeSpan.Parse(value.timeSpan);

    public System.Xml.Schema.XmlSchema GetSchema() => null;

    public void ReadXml(XmlReader reader) => timeSpan = reader.NodeType == XmlNodeType.Element ? reader.ReadElementContentAsString() : reader.Value;

    public void WriteXml(XmlWriter writer) => writer.WriteString(timeSpan.ToString());
}
