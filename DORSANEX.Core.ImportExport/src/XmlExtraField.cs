using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport
{
  /// <summary>
  /// Дополнительное поле в xml-файлах
  /// Хранит в себе два атрибута - имя и значение
  /// </summary>
  [XmlType("extraField")]
  public class XmlExtraField
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("value")]
    public string Value { get; set; }

    /// <summary>
    /// The parameterless constructor is needed by XmlSerializer.
    /// </summary>
    public XmlExtraField()
    {
    }

    public XmlExtraField(string name, string value)
    {
      Name = name;
      Value = value;
    }
  }

}
