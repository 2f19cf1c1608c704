using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport
{
  /// <summary>
  /// Класс для обращения к свойствам подразделения
  /// </summary>
  [XmlType("department")]
  public class XmlDORSANEXDepartment
  {
    /// <summary>
    /// Read from the path attribute of the department element.
    /// </summary>
    [XmlAttribute("path")]
    public string Path { get; set; }
  }

}
