/*
 * Describes a data-input operation, written as dataInput, that holds a list of input fields.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("dataInput")]
  public class XmlDataInputTechnologyOperation : XmlTechnologyOperation
  {
    /// <summary>
    /// Each item's element name chooses its type, inputField or inputFieldFromIndicator. The list
    /// is empty, not null, when absent.
    /// </summary>
    [XmlArray("inputFields")]
    [XmlArrayItem("inputField", typeof(XmlInputField))]
    [XmlArrayItem("inputFieldFromIndicator", typeof(XmlInputFieldFromIndicator))]
    public XmlInputField[] InputFields
    {
      get;
      set;
    } = [];
  }
}
