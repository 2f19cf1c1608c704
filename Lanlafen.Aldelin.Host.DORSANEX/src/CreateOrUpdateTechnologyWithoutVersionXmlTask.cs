/*
 * Maps the createOrUpdateTechnologyWithoutVersion task element, which carries only a
 * technologyInfo child element and adds nothing to the base task's initialization.
 */
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createOrUpdateTechnologyWithoutVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateTechnologyWithoutVersionXmlTask : XmlTaskBase
  {
    [XmlElement("technologyInfo")]
    public XmlTechnologyInfo TechnologyInfo
    {
      get;
      set;
    }
  }
}
