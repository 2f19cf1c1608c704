/*
 * Maps the createTechnologyWithoutVersion task element, which carries only a technologyInfo child
 * element and adds no initialization of its own.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createTechnologyWithoutVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateTechnologyWithoutVersionXmlTask : XmlTaskBase
  {
    [XmlElement("technologyInfo")]
    public XmlTechnologyInfo TechnologyInfo
    {
      get;
      set;
    }
  }
}
