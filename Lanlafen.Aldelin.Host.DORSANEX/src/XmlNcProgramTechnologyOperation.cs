/*
 * Describes an NC-program operation, written as ncProgram, that lists its control programs.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("ncProgram")]
  public class XmlNcProgramTechnologyOperation : XmlTechnologyOperation
  {
    /// <summary>
    /// Each item links a control program name to equipment. The list is empty, not null, when
    /// absent.
    /// </summary>
    [XmlArray("controlPrograms")]
    [XmlArrayItem("controlProgram")]
    public XmlTechnologyProgramAssociation[] ControlPrograms
    {
      get;
      set;
    } = [];
  }
}
