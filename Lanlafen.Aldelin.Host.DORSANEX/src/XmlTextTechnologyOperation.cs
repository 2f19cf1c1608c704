/*
 * Describes a text operation, written as text, that carries its content in a text attribute.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("text")]
  public class XmlTextTechnologyOperation : XmlTechnologyOperation
  {
    [XmlAttribute("text")]
    public string Text
    {
      get;
      set;
    }
  }
}
