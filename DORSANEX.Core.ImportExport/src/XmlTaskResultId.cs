/*
 * Result holding a single numeric id, written as the id attribute.
 */
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

[XmlType("taskResultId")]
public class XmlTaskResultId : XmlTaskResultBase
{
    [XmlAttribute(AttributeName = "id")]
    public long Id { get; set; }
}
