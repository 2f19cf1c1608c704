using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace DORSANEX.Core.ImportExport
{
  /// <summary>
  /// Base for every task built from XML; subclasses are registered with XmlTaskFactory under their
  /// XML element name.
  /// </summary>
  public abstract class XmlTaskBase
  {
    /// <summary>
    /// Holds the raw extensionData element text; it is not part of serialization and is set by the
    /// factory.
    /// </summary>
    [XmlIgnore]
    [CanBeNull]
    public string ExtensionData { get; set; }
    /// <summary>
    /// Уникальный идентификатор
    /// </summary>
    [XmlAttribute("identifier")]
    public string Identifier { get; set; }

    internal void WriteSelf(XmlWriter writer)
    {
      // Serializes using the runtime type so subclass fields are written.
      var serializer = new XmlSerializer(GetType());
      serializer.Serialize(writer, this);
    }

    /// <summary>
    /// Метод завершения настройки полей задачи
    /// </summary>
    /// <param name="selfElement">Корневой элемент xml-документа</param>
    /// <param name="factory">Фабрика задач. Строит иерархию задач</param>
    public virtual void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
    }
  }

}
