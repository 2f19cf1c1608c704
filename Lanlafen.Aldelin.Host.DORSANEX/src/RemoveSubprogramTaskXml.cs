/*
 * Maps the removeSubprogram task element, whose only payload is a subprogram name held in an
 * attribute.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("removeSubprogram", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class RemoveSubprogramTaskXml : XmlTaskBase
  {
    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }
  }
}
