/*
 * XML shape for device messages: a root element holding a messageEvents list of msg elements with
 * four attributes.
 */
using System.Xml.Serialization;
namespace Lanlafen.DORSANEX.Contracts;

[XmlRoot("root")]
public class XmlMessageEvents
{
    /// <summary>
    /// Null or empty makes CreateStringFromXmlContentWrapper return an empty string instead of
    /// serializing.
    /// </summary>
    [XmlArray("messageEvents")]
    [XmlArrayItem(typeof(XmlMessageEvent), ElementName = "msg")]
    public XmlMessageEvent[] MessageEvents { get; set; }
}

[XmlType("msg")]
public class XmlMessageEvent
{
    [XmlAttribute("type")]
    public int Type { get; set; }

    [XmlAttribute("cat")]
    public string Category { get; set; }

    [XmlAttribute("code")]
    public string Code { get; set; }

    [XmlAttribute("text")]
    public string Text { get; set; }
}
