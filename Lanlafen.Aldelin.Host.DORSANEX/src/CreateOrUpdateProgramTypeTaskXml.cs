/*
 * Declares the XML root for a create-or-update program type task, whose single child element
 * carries the program type payload.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createOrUpdateProgramType", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateOrUpdateProgramTypeTaskXml : XmlTaskBase
  {
    /// <summary>
    /// Program type.
    /// </summary>
    [XmlElement("programType")]
    public ProgramTypeXml ProgramType { get; set; }
  }
}
