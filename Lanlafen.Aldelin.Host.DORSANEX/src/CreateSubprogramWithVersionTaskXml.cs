/*
 * Maps the createSubprogramWithVersion task element; every member and all initialization come from
 * the shared base.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createSubprogramWithVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateSubprogramWithVersionTaskXml : SubprogramWithVersionTaskBaseXml
  {
  }
}
