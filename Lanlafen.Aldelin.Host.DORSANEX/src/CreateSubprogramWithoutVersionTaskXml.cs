/*
 * Maps the createSubprogramWithoutVersion task element to one subprogram child element, with no
 * initialization beyond the base task.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createSubprogramWithoutVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateSubprogramWithoutVersionTaskXml : XmlTaskBase
  {
    [XmlElement("subprogram")]
    public SubprogramXml Subprogram
    {
      get;
      set;
    }
  }
}
