/*
 * Maps the createOrUpdateSubprogramWithoutVersion task element to one subprogram child element and
 * adds no initialization beyond the base task.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createOrUpdateSubprogramWithoutVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateSubprogramWithoutVersionTaskXml : XmlTaskBase
  {
    [XmlElement("subprogram")]
    public SubprogramXml Subprogram
    {
      get;
      set;
    }
  }
}
