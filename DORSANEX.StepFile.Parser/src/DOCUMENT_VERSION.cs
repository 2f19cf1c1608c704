/*
 * Records one version of a document: the document's id, an optional description string id and a
 * version identifier. LinkReferences resolves Document and DescriptionString from the two ids.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT_VERSION")]
    public class DOCUMENT_VERSION : Entity
    {
        #region Attributes

        public int DocumentId { get; protected set; }

        public int? DescriptionStringId { get; protected set; }

        public string Identifier { get; protected set; }

        #endregion

        #region Links Entities

        /// <summary>
        /// The lookup throws if no parsed entity carries DocumentId.
        /// </summary>
        public DOCUMENT Document { get; private set; }
        public MULTI_LANGUAGE_STRING DescriptionString { get; private set; }

        #endregion

        public DOCUMENT_VERSION(int documentId, int? descriptionStringId, string identifier)
        {
            DocumentId = documentId;
            DescriptionStringId = descriptionStringId;
            Identifier = identifier;
        }
    }
}
