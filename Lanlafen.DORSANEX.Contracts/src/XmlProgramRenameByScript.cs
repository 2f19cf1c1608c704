/*
 * XML-serializable holder whose single property maps an XmlCSharpScript value to the content
 * element.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("opcUaProgramRenameByScript")]
  public class XmlProgramRenameByScript
  {
    [XmlElement("content")]
    public XmlCSharpScript Content { get; set; }
  }
}
