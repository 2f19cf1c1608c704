/*
 * Serializable task state with XML type name taskState; State and StateMessage are written as the
 * taskResultState and stateMessage elements.
 */
using System.Xml;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport.Services.TaskServices.XmlResults;

[XmlType("taskState")]
public class XmlTaskResultState
{
  [XmlElement("taskResultState")]
  public string State { get; set; }
  
  [XmlElement("stateMessage")]
  public string StateMessage { get; set; }
}
