namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML обновления тегов операции
/// </summary>
[XmlRoot("updateOperationTags", Namespace = "http://x-tensive.com/dorsanex/task")]
public class UpdateOperationTagsTaskXml : XmlTaskBase
{
    /// <summary>
    /// Внешний идентификатор операции
    /// </summary>
    [XmlAttribute("operationIdentifier")]
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Список тегов
    /// </summary>
    [XmlElement("tags")]
    public TagCollectionXml Tags { get; set; }
}
