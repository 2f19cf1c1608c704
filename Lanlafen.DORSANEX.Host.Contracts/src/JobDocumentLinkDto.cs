/*
 * Links a job to one document by its document type and link text.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class JobDocumentLinkDto
{
    public long Id { get; set; }

    /// <summary>
    /// Тип  документа
    /// </summary>
    public DocumentLinkType DocumentType { get; set; }

    /// <summary>
    /// Собственно ссылка
    /// </summary>
    public string Link { get; set; }

    /// <summary>
    /// Declaring the copy constructor removes the implicit parameterless one, so this constructor
    /// restores it.
    /// </summary>
    public JobDocumentLinkDto()
    {
    }

    /// <summary>
    /// Copies all three fields from other. A null other throws a NullReferenceException.
    /// </summary>
    public JobDocumentLinkDto(JobDocumentLinkDto other)
    {
        Id = other.Id;
        DocumentType = other.DocumentType;
        Link = other.Link;
    }
}
