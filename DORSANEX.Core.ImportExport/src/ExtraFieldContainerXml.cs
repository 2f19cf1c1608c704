using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport
{
  /// <summary>
  /// Контейнер дополнительных полей в xml-файлах
  /// Хранит в себе массив объектов extraField
  /// </summary>
  [XmlType("extraFieldContainer", Namespace = "http://x-tensive.com/dorsanex/common")]
  public class ExtraFieldContainerXml
  {
    /// <summary>
    /// Serialized as extraFields/extraField elements inside the dorsanex/common namespace.
    /// </summary>
    [XmlArray("extraFields")]
    [XmlArrayItem("extraField")]
    public XmlExtraField[] ExtraFields { get; set; }

    /// <summary>
    /// Starts with an empty array, so ExtraFields is not null after deserialization with no fields.
    /// </summary>
    public ExtraFieldContainerXml() : this(new XmlExtraField[] {})
    {
    }

    public ExtraFieldContainerXml(XmlExtraField[] extraFields)
    {
      ExtraFields = extraFields;
    }
  }

}
