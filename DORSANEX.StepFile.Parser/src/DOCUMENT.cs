/*
 * Holds a document's identifier string and the ids of its name and description strings.
 * LinkReferences fills NameString and DescriptionString from NameStringId and DescriptionStringId.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT")]
    public class DOCUMENT : Entity
    {
        #region Attributes

        public int? DescriptionStringId { get; protected set; }

        public string DocumentId { get; protected set; }

        public int NameStringId { get; protected set; }

        #endregion

        #region Linked Entities

        /// <summary>
        /// Stays null when DescriptionStringId is null, because no lookup is made for a null id.
        /// </summary>
        public MULTI_LANGUAGE_STRING DescriptionString { get; private set; }
        public MULTI_LANGUAGE_STRING NameString { get; private set; }

        #endregion

        public DOCUMENT(int? descriptionStringId, string documentId, int nameStringId)
        {
            DescriptionStringId = descriptionStringId;
            DocumentId = documentId;
            NameStringId = nameStringId;
        }
    }
}
