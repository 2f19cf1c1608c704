/*
 * Base record for document representations, tying a representation by id to a document version and
 * to optional location, description and format entries. The constructor only stores the ids.
 * LinkReferences later fills DocumentVersion, CommonLocations, DescriptionString and
 * RepresentationFormat by name. ContentId, CreationId and SizeId have no linked property and stay
 * plain ids. DIGITAL_DOCUMENT derives from this class.
 */
using System.Linq;

namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "DOCUMENT_REPRESENTATION ")]
    public class DOCUMENT_REPRESENTATION : Entity
    {
        #region Attributes

        public int DocumentVersionId { get; protected set; }
        public int[] CommonLocationIds { get; protected set; }
        public int? ContentId { get; protected set; }
        public int? CreationId { get; protected set; }
        public int? DescriptionStringId { get; protected set; }
        public string Identifier { get; protected set; }
        public int? RepresentationFormatId { get; protected set; }
        public int? SizeId { get; protected set; }

        #endregion

        #region Linked Entities

        public DOCUMENT_VERSION DocumentVersion { get; protected set; }
        /// <summary>
        /// Filled entry by entry from CommonLocationIds in the same order, and an empty id list
        /// gives an empty array.
        /// </summary>
        public DOCUMENT_LOCATION_PROPERTY[] CommonLocations { get; protected set; }
        public MULTI_LANGUAGE_STRING DescriptionString { get; protected set; }
        public DOCUMENT_FORMAT_PROPERTY RepresentationFormat { get; protected set; }

        #endregion

        public DOCUMENT_REPRESENTATION(int documentVersionId, object[] commonLocationIds, int? contentId, int? creationId, int? descriptionStringId, string identifier, int? representationFormatId, int? sizeId)
        {
            DocumentVersionId = documentVersionId;
            CommonLocationIds = commonLocationIds.Select(x => (int)x).ToArray();
            ContentId = contentId;
            CreationId = creationId;
            DescriptionStringId = descriptionStringId;
            Identifier = identifier;
            RepresentationFormatId = representationFormatId;
            SizeId = sizeId;
        }
    }
}
