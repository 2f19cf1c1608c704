/*
 * Carries a date-time offset through XML serialization as text in the XmlDateTimeOffsetHelper
 * format, converting implicitly to and from DateTimeOffset. Reading takes the element's content,
 * or the node value when positioned on an attribute or text.
 */
#nullable disable
namespace DORSANEX.Core.ImportExport;

using System;
using System.Xml;
using System.Xml.Serialization;

public class XmlDateTimeOffset : IXmlSerializable
{
    private string dateTimeOffset;

    public static implicit operator XmlDateTimeOffset(DateTimeOffset value) => new XmlDateTimeOffset
    {
        dateTimeOffset = XmlDateTimeOffsetHelper.Serialize(value)
    };

    public static implicit operator DateTimeOffset(XmlDateTimeOffset value) => XmlDateTimeOffsetHelper.Deserialize(value.dateTimeOffset);

    public System.Xml.Schema.XmlSchema GetSchema() => null;

    public void ReadXml(XmlReader reader) => dateTimeOffset = reader.NodeType == XmlNodeType.Element ? reader.ReadElementContentAsString() : reader.Value;

    public void WriteXml(XmlWriter writer) => writer.WriteString(dateTimeOffset.ToString());
}
