/*
 * Describes a link to a document, holding its id, its document type and the link text.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse
{
    [JsonExcludeTypeInfo]
    public class DocumentLink
    {
        public long Id { get; set; }
        public DocumentLinkType DocumentType { get; set; }
        public string Link { get; set; }
    }
}
