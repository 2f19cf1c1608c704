/*
 * Maps the updateSubprogram task element, with a name attribute and a subprogram child element; it
 * adds no initialization.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("updateSubprogram", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class UpdateSubprogramTaskXml : XmlTaskBase
  {
    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }

    [XmlElement("subprogram")]
    public SubprogramXml Subprogram
    {
      get;
      set;
    }
  }
}
