/*
 * XML-mapped configuration whose only property nests an XmlProgramRenameByScript under a Script
 * element.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("opcUaProgramRenameConfig")]
  public class XmlProgramRenameConfigExtension
  {
    [XmlElement("Script")]
    public XmlProgramRenameByScript Script { get; set; }
  }
}
