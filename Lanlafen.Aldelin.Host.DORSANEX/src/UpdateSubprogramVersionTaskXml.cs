/*
 * Maps the updateSubprogramVersion task element, adding a versionNumber attribute to what
 * SubprogramVersionTaskBaseXml provides.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("updateSubprogramVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class UpdateSubprogramVersionTaskXml : SubprogramVersionTaskBaseXml
  {
    [XmlAttribute("versionNumber")]
    public int VersionNumber
    {
      get;
      set;
    }
  }
}
