/*
 * Snapshot configuration subtype adding a source attribute, written as the
 * mazakSnapshotConfiguration element.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

[XmlType("mazakSnapshotConfiguration")]
public class XmlMazakSnapshotExtension : XmlSnapshotExtention
{
    [XmlAttribute("source")] public string Source { get; set; }
}
