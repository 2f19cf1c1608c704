/*
 * Serializes as an element named taskResultEmpty and carries no data.
 */
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

[XmlType("taskResultEmpty")]
public class XmlTaskEmptyResult : XmlTaskResultBase
{
}
