/*
 * Maps the createOrUpdateSubprogramWithVersion task element. Its subprogram, its version and their
 * initialization all come from the shared base class.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createOrUpdateSubprogramWithVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateSubprogramWithVersionTaskXml : SubprogramWithVersionTaskBaseXml
  {
  }
}
