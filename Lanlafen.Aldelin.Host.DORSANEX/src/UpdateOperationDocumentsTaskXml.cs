namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// XML обновления документов операции
/// </summary>
[XmlRoot("updateOperationDocuments", Namespace = "http://x-tensive.com/dorsanex/task")]
public class UpdateOperationDocumentsTaskXml : XmlTaskBase
{
    /// <summary>
    /// Внешний идентификатор операции
    /// </summary>
    [XmlAttribute("operationIdentifier")]
    public string ExternalIdentifier { get; set; }

    /// <summary>
    /// Список ссылок на документы
    /// </summary>
    [XmlElement("documentLinks")]
    public DocumentLinkCollectionXml DocumentLinks { get; set; }
}
