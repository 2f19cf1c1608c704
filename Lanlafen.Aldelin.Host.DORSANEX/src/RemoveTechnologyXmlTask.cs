/*
 * Maps the removeTechnology task element, which names the technology through two attributes: an
 * identifier and a name.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("removeTechnology", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveTechnologyXmlTask : XmlTaskBase
  {
    /// <summary>
    /// Read from the technologyIdentifier attribute, whatever the property is called.
    /// </summary>
    [XmlAttribute("technologyIdentifier")]
    public string ExternalIdentifier
    {
      get;
      set;
    }

    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }
  }
}
