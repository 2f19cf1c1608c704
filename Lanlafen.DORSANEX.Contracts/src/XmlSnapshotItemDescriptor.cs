using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// One item of a snapshot configuration. Which attributes are used depends on the driver: most read
/// only the name and the item address, the Haas drivers their command, parameter or data item, and
/// the Siemens user-defined items their type, value type, service and topic.
/// </summary>
[XmlType("snapshotItemDescriptor")]
public class XmlSnapshotItemDescriptor
{
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("item")]
    public string Item { get; set; }

    [XmlAttribute("type")]
    public DorsanexSnapshotItemType Type { get; set; }

    [XmlAttribute("valueType")]
    public SnapshotItemValueType ValueType { get; set; }

    [XmlAttribute("service")]
    public string Service { get; set; }

    [XmlAttribute("topic")]
    public string Topic { get; set; }

    [XmlAttribute("converter")]
    public SnapshotItemConverterType Converter { get; set; }

    [XmlAttribute("command")]
    public string Command { get; set; }

    [XmlAttribute("parameter")]
    public string Parameter { get; set; }

    [XmlAttribute("dataItemName")]
    public string DataItemName { get; set; }

    [XmlAttribute("numericDataItem")]
    public uint NumericDataItem { get; set; }

    [XmlAttribute("variable")]
    public int Variable { get; set; }
}
