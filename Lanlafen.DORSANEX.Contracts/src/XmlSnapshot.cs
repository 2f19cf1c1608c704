/*
 * XML form of one snapshot: type, identifier, name and group attributes plus one configuration
 * element.
 */
using System.Xml.Serialization;
using System;
namespace Lanlafen.DORSANEX.Contracts;

[XmlType("snapshot")]
public class XmlSnapshot
{
    [XmlAttribute("type")]
    public DorsanexSnapshotType Type { get; set; }

    [XmlAttribute("identifier")]
    public Guid SnapshotIdentifier { get; set; } = Guid.Empty;

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("group")]
    public string Group { get; set; }

    /// <summary>
    /// The element name chooses the class: mazakSnapshotConfiguration maps to
    /// XmlMazakSnapshotExtension, snapshotConfiguration to the base class.
    /// </summary>
    [XmlElement("snapshotConfiguration", Type = typeof(XmlSnapshotExtention))]
    [XmlElement("mazakSnapshotConfiguration", Type = typeof(XmlMazakSnapshotExtension))]
    public XmlSnapshotExtention Configuration { get; set; }
}
